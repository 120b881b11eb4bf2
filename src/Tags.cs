/// <summary>
/// Tags that a MultiTag can hold; Scene uses Ground and Box.
/// </summary>
public enum Tags
{
    Ground,
    Furniture,
    Box,
    Can
}
