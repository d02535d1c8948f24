/// <summary>
/// Helpers for the dynamic images that BCResource loads.
/// </summary>
public static class BCResourceUtils
{
    /// <summary>
    /// Item icons of every sub type (guns, wings, cards, hoa dao, li xi) are kept with the
    /// currency icons.
    /// </summary>
    public static EnumDynamicImageType GetDynamicImageTypeFromSubType(EnumItemSubType subType)
    {
        return EnumDynamicImageType.Currency;
    }
}
