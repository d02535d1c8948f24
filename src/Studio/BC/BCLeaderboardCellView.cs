/*
 * Fills one leaderboard row with rank, name and formatted value, showing the avatar only when the
 * player has a non-empty avatar and a positive border.
 */
using WELRALIX.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
	public class BCLeaderboardCellView : DynamicScrollerCellView
	{
		public Text txtRank;
		public BCAvatarView avatarView;
		public Text txtName;
		public Text txtValue;

		public void SetData(LeaderboardItemData data)
		{
			txtRank.text = data.Rank.ToString();
			if (data.Player != null && !string.IsNullOrEmpty(data.Player.Avatar) && data.Player.AvatarBorder > 0)
			{
				avatarView.gameObject.SetActive(true);
				avatarView.SetData(data.Player);
			}
			else
			{
				avatarView.gameObject.SetActive(false);
			}

			// A row without a player shows an empty name.
			txtName.text = data.Player != null ? data.Player.Nick : string.Empty;
			txtValue.text = Utils.ToMoneyFormat(data.Value);
		}
	}
}
