/// <summary>
/// Features numbered 0 to 14 in order, from UserInfo at 0 to ChallengeLeaderboard at 14; inserting
/// a member renumbers every later one.
/// </summary>
public enum EnumFeature
{
    UserInfo,
    InventoryAll,
    InventoryComsumable,
    InventorySkill,
    InventoryQuest,
    LeaderboardLevel,
    LeaderboardGold,
    LeaderboardMedal,
    LeaderboardAchievement,
    FriendList,
    FriendRequest,
    FriendSearch,
    ChallengeContent,
    ChallengeReward,
    ChallengeLeaderboard
}
