/// <summary>
/// Event types; DAILY_LOGIN is the only member and is numbered 1.
/// </summary>
public enum EnumEvent
{
    DAILY_LOGIN = 1
}
