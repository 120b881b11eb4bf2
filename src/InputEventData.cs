/// <summary>
/// What the input service hands to a button's subscribers.
/// </summary>
public class InputEventData
{
    public VPP_MappingManager.EnumAction action;
}
