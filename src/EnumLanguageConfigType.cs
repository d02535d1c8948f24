/// <summary>
/// Language config types; EN, numbered 0, is the only member.
/// </summary>
public enum EnumLanguageConfigType
{
    EN
}
