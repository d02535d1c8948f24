using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// Sweeps the given fish off the screen when the server clears the sea.
    /// </summary>
    public class ClearFishFX : MonoBehaviour
    {
        public void AddClearFishList(Dictionary<int, BCFish> fishList)
        {
            // TODO: battle
        }
    }
}
