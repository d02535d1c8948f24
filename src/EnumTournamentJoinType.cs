/// <summary>
/// Tournament join types; Joined, numbered 0, is the only member.
/// </summary>
public enum EnumTournamentJoinType
{
    Joined
}
