using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The player's own battle quest; UserQuest is its card view while that is open.
    /// </summary>
    public class BCUserQuestView : MonoBehaviour
    {
        public BCUserQuestCardView UserQuest;

        public void UserQuestInit(Dictionary<string, object> userQuestData)
        {
            // TODO: battle
        }
    }
}
