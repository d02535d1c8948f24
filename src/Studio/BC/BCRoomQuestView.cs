using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// The quest of the battle room.
    /// </summary>
    public class BCRoomQuestView : MonoBehaviour
    {
        public Text DescText;
        public Text ProgressText;

        /// <summary>
        /// Hidden when the room has no quest.
        /// </summary>
        public void RoomQuestInit(Dictionary<string, object> questData)
        {
            gameObject.SetActive(questData != null);
            if (questData != null)
            {
                RoomQuestUpdate(questData);
            }
        }

        /// <summary>
        /// "loc_id" (the quest's text key), "current" of "total".
        /// </summary>
        public void RoomQuestUpdate(Dictionary<string, object> questData)
        {
            if (questData.ContainsKey("loc_id"))
            {
                DescText.text = LanguageManager.api.GetKey(Utils.Get<string>(questData, "loc_id"));
            }
            ProgressText.text = Utils.Get<long>(questData, "current") + "/" + Utils.Get<long>(questData, "total");
        }
    }
}
