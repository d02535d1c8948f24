/// <summary>
/// Login account types; only Facebook (1) is named, and BCGameService checks for it.
/// </summary>
public enum EnumUserType
{
    Facebook = 1
}
