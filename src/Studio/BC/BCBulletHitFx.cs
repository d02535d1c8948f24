using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The net a bullet opens where it hits. Only our own nets get onCatchFish, which receives the
    /// ids of the fish in the net, the bullet multiple and the gun id.
    /// </summary>
    public class BCBulletHitFx : MonoBehaviour
    {
        public void Init(int stationId, int gunRadius, int bulletMultiple, int gunId, Action<List<int>, int, int> onCatchFish = null)
        {
            // TODO: battle
        }
    }
}
