using Studio.BC;

/// <summary>
/// Settings of the fish hook mini-game: spawn times, spawn bounds, fish and path kinds, and the
/// local leaderboard and shop data. The fields and their parsing are those of SkinDemoData.
/// </summary>
public class FishHookData : SkinDemoData
{
}
