/// <summary>
/// Battle notices with explicit codes: KickUser is 1 and KillApp is 2.
/// </summary>
public enum EnumBattleNotify
{
    KickUser = 1,
    KillApp = 2
}
