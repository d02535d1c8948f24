/// <summary>
/// Item subtypes numbered 1 to 5; ItemData.SubType is cast from these values.
/// </summary>
public enum EnumItemSubType
{
    Gun = 1,
    Wing,
    Card,
    Hoa_dao,
    Li_xi
}
