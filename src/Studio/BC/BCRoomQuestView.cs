using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The quest of the battle room.
    /// </summary>
    public class BCRoomQuestView : MonoBehaviour
    {
        public void RoomQuestInit(Dictionary<string, object> questData)
        {
            // TODO: battle
        }

        public void RoomQuestUpdate(Dictionary<string, object> questData)
        {
            // TODO: battle
        }
    }
}
