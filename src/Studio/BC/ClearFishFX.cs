using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// Sweeps the given fish off the screen when the server clears the sea.
    /// </summary>
    public class ClearFishFX : MonoBehaviour
    {
        /// <summary>
        /// A fish pooled meanwhile, or reused for another id, is left alone.
        /// </summary>
        public void AddClearFishList(Dictionary<int, BCFish> fishList)
        {
            foreach (var item in fishList)
            {
                if (item.Value != null && item.Value.FishId == item.Key)
                {
                    item.Value.Disappear();
                    item.Value.Destroy();
                }
            }
        }
    }
}
