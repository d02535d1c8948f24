/*
 * Fills one leaderboard row with rank, player nick, avatar, VIP level and battle points from a
 * ChallengeLeaderboardData.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio;
using Studio.BC;

public class BCChallengeLeaderboardCellView : WELRALIX.DynamicScroller.DynamicScrollerCellView {

    public Text txtRank;
	public BCAvatarView avatarView;
    public Text txtName;
    public Text txtVip;
    public Text txtAchievement;

	public void SetData( ChallengeLeaderboardData data ){
		txtRank.text = data.Rank.ToString();
		txtName.text = data.Player.Nick;
		avatarView.SetData(data.Player);
		txtVip.text = data.Player.VIPLevel.ToString();
		txtAchievement.text = data.BattlePoint.ToString();
	}
}
