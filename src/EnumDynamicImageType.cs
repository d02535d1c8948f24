/// <summary>
/// Five dynamic image types, Background through Fish, numbered 0 to 4.
/// </summary>
public enum EnumDynamicImageType
{
    Background,
    Avatar,
    Border,
    Currency,
    Fish
}
