/// <summary>
/// Config types Beta, EGT and Online, numbered 0 to 2 in order.
/// </summary>
public enum EnumConfigType
{
    Beta,
    EGT,
    Online
}
