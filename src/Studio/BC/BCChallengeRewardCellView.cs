/*
 * Fills one reward row with a rank or rank range and the first gold and medal reward quantities
 * from the common reward config.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
	public class BCChallengeRewardCellView : WELRALIX.DynamicScroller.DynamicScrollerCellView
	{

		public Text txtRank;
		public Text txtGold, txtMedal;

		public void SetData(ChallengeRewardData data)
		{
			// RankFrom 3 and RankTo 5 give "3-5"; a RankTo at or below RankFrom shows RankFrom
			// alone.
			txtRank.text = data.RankTo > data.RankFrom ? data.RankFrom + "-" + data.RankTo : data.RankFrom.ToString();

			var reward = BCCache.Api.DataConfig.GetSuiteCommonRewards(data.Gold)[0];
			txtGold.text = reward.Quantity.ToString ();	


			var rewardMedal = BCCache.Api.DataConfig.GetSuiteCommonRewards(data.Medal)[0];
			txtMedal.text = rewardMedal.Quantity.ToString ();
		}
	}
}
