using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// Coins and gold text of a medium fish flying from the fish to the gun.
    /// </summary>
    public class BCMediumFishFX : MonoBehaviour
    {
        public void Init(long goldReward, Vector3 fishPos, Vector3 gunPos)
        {
            // TODO: battle
        }
    }
}
