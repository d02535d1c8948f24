using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// Coins of a small fish flying from the fish to the gun with the gold won.
    /// </summary>
    public class BCSmallFishFX : MonoBehaviour
    {
        public void Init(int goldEffect, long goldReward, Vector3 fishPos, Vector3 gunPos)
        {
            // TODO: battle
        }
    }
}
