using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The countdown to the next world boss with its kind and multiple range.
    /// </summary>
    public class BCWorldBossView : MonoBehaviour
    {
        public void WorldBossInit(float nextSpawnTime, int bossKind, int multipleMin, int multipleMax)
        {
            // TODO: battle
        }
    }
}
