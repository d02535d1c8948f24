using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// The player's own battle quest; UserQuest is its card view while that is open.
    /// </summary>
    public class BCUserQuestView : MonoBehaviour
    {
        public BCUserQuestCardView UserQuest;
        public Text DescText;
        public Text ProgressText;

        /// <summary>
        /// "loc_id" (the quest's text key), "current" of "total"; a finished quest ("is_finish" 1)
        /// opens its cards.
        /// </summary>
        public void UserQuestInit(Dictionary<string, object> userQuestData)
        {
            DescText.text = LanguageManager.api.GetKey(Utils.Get<string>(userQuestData, "loc_id"));
            ProgressText.text = Utils.Get<long>(userQuestData, "current") + "/" + Utils.Get<long>(userQuestData, "total");
            gameObject.SetActive(true);
            if (Utils.Get<int>(userQuestData, "is_finish") == 1)
            {
                UserQuest.gameObject.SetActive(true);
            }
        }
    }
}
