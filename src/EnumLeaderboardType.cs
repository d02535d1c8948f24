/// <summary>
/// Leaderboard kinds numbered from Level at 1 to Achievement at 4.
/// </summary>
public enum EnumLeaderboardType
{
    Level = 1,
    Gold,
    Medal,
    Achievement
}
