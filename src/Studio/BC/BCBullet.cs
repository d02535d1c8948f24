using System;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// A flying bullet; it homes on LockedFishId when that is set.
    /// </summary>
    public class BCBullet : MonoBehaviour
    {
        public float Angle;
        public int BulletMultiple;
        public bool IsMine;
        public int LockedFishId;

        /// <summary>
        /// Called where the bullet hits: station id, position, gun radius, bullet multiple, gun id,
        /// bullet id.
        /// </summary>
        public Action<int, Vector3, int, int, int, int> OnHitFishEffectAction;

        public void Init(int stationId, int gunId, int gunRadius, int bulletId)
        {
            // TODO: battle
        }

        public void Destroy()
        {
            // TODO: battle
        }
    }
}
