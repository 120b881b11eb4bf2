/// <summary>
/// Tests for null as object, bypassing any == overload of the type.
/// </summary>
public static class ObjectUtil
{
    public static bool IsNotNull(object obj)
    {
        return obj != null;
    }
}
