/// <summary>
/// Charge units numbered 0 to 2: None, Gold and Diamond, in that order.
/// </summary>
public enum EnumChargeUnit
{
    None,
    Gold,
    Diamond
}
