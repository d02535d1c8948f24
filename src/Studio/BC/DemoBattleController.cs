using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// Runs the demo battle. Api is the enabled instance, null when no demo is on.
    /// </summary>
    public class DemoBattleController : MonoBehaviour
    {
        public static DemoBattleController Api;

        public bool IsReadyDemo;

        void OnEnable()
        {
            Api = this;
        }

        public void AddFish(BCFish bcFish)
        {
            // TODO: battle
        }

        public void AddPathFish(BCFishPath bcPath)
        {
            // TODO: battle
        }

        public void RemovePathFish(BCFishPath bcPath)
        {
            // TODO: battle
        }
    }
}
