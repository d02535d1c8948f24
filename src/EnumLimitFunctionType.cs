/// <summary>
/// Limited function types: MiniGame is 1 and NonBattle is 2.
/// </summary>
public enum EnumLimitFunctionType
{
    MiniGame = 1,
    NonBattle
}
