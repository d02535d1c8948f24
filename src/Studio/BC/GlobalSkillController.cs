using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// A skill explosion over the whole screen; onCatchFish gets the ids of the fish it hits.
    /// </summary>
    public class GlobalSkillController : MonoBehaviour
    {
        /// <summary>
        /// Every fish on the screen is hit.
        /// </summary>
        public void Init(Vector3 targetPos, Action<List<int>> onCatchFish)
        {
            transform.position = targetPos;
            var fishIds = new List<int>();
            foreach (var fish in BCBattleController.Api.FishManager.Values)
            {
                if (fish != null && BCBattleController.Api.CheckOverlapFish(fish.GetRect()))
                {
                    fishIds.Add(fish.FishId);
                }
            }
            if (onCatchFish != null) onCatchFish(fishIds);
        }
    }
}
