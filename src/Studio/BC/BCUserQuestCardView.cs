using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The cards of a finished user quest; a picked card shows the reward of the lucky spin.
    /// </summary>
    public class BCUserQuestCardView : MonoBehaviour
    {
        public void CardButtonClickResponse(Dictionary<string, object> rewardData)
        {
            // TODO: battle
        }
    }
}
