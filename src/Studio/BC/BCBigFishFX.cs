using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// Gold won shown big, then flown from the start position to the target; sign goes before the
    /// amount when showSign is set.
    /// </summary>
    public class BCBigFishFX : MonoBehaviour
    {
        public void Init(long goldReward, Vector3 startPos, Vector3 targetPos, bool showSign = false, string sign = "")
        {
            // TODO: battle
        }
    }
}
