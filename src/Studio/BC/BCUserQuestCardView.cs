using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// The cards of a finished user quest; a picked card shows the reward of the lucky spin.
    /// </summary>
    public class BCUserQuestCardView : MonoBehaviour
    {
        /// <summary>
        /// The picked card's reward: its item image and quantity.
        /// </summary>
        public BCDynamicImage RewardImage;
        public Text RewardText;

        /// <summary>
        /// A card's button: the lucky spin of that card (0, 1, 2).
        /// </summary>
        public void OnClickCard(int index)
        {
            BCBattleService.Api.SendRequest("LUCKY_MATCH_SPIN", "index", index);
        }

        /// <summary>
        /// "asset" and "quantity" of the reward won.
        /// </summary>
        public void CardButtonClickResponse(Dictionary<string, object> rewardData)
        {
            RewardImage.SetImage(Utils.Get<string>(rewardData, "asset"));
            RewardText.text = Utils.ToMoneyFormat(Utils.Get<long>(rewardData, "quantity"));
        }
    }
}
