/// <summary>
/// Holds the input action enum; only Action18 is defined.
/// </summary>
public static class VPP_MappingManager
{
    public enum EnumAction
    {
        Action18
    }
}
