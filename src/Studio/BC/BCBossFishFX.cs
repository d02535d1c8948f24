using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// Gold won from a boss; without a gun (no seat) the gold does not fly to it.
    /// </summary>
    public class BCBossFishFX : MonoBehaviour
    {
        public void Init(long goldReward, Vector3 fishPos, Vector3 gunPos, bool hasGun = true)
        {
            // TODO: battle
        }
    }
}
