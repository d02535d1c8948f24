using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The medal shown for a big catch, at the catcher's gun.
    /// </summary>
    public class MedalFX : MonoBehaviour
    {
        public void InitMedal(long goldReward, int fishKind, Vector3 gunPos, float shareTime = 0)
        {
            // TODO: battle
        }
    }
}
