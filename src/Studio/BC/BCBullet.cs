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
        /// World units a second.
        /// </summary>
        public float Speed = 1000f;

        /// <summary>
        /// Called where the bullet hits: station id, position, gun radius, bullet multiple, gun id,
        /// bullet id.
        /// </summary>
        public Action<int, Vector3, int, int, int, int> OnHitFishEffectAction;

        private int _stationId;
        private int _gunId;
        private int _gunRadius;
        private int _bulletId;
        private Vector3 _direction;

        public void Init(int stationId, int gunId, int gunRadius, int bulletId)
        {
            _stationId = stationId;
            _gunId = gunId;
            _gunRadius = gunRadius;
            _bulletId = bulletId;
            _direction = new Vector3(Mathf.Cos(Angle * Mathf.Deg2Rad), Mathf.Sin(Angle * Mathf.Deg2Rad), 0);
            transform.localRotation = Quaternion.Euler(0, 0, Angle - 90);
        }

        /// <summary>
        /// Flies on, bouncing off the screen's edges; hits the first fish collider on its way (only
        /// the locked fish while it is alive, which it homes on).
        /// </summary>
        private void Update()
        {
            BCFish lockedFish = null;
            if (LockedFishId > 0 && BCBattleController.Api != null && BCBattleController.Api.FishManager.TryGetValue(LockedFishId, out lockedFish) && lockedFish != null)
            {
                _direction = lockedFish.transform.position - transform.position;
                _direction.z = 0;
                _direction = _direction.normalized;
            }

            var step = Speed * Time.deltaTime;
            var from = transform.position;
            RaycastHit hit;
            if (Physics.Raycast(new Ray(from, _direction), out hit, step, 1 << LayerMask.NameToLayer("Fish")))
            {
                var fish = hit.collider.GetComponent<BCFish>();
                if (fish != null && (lockedFish == null || fish == lockedFish))
                {
                    if (OnHitFishEffectAction != null)
                    {
                        OnHitFishEffectAction(_stationId, fish.transform.position, _gunRadius, BulletMultiple, _gunId, _bulletId);
                    }
                    Destroy();
                    return;
                }
            }

            var to = from + _direction * step;
            var half = new Vector2(BCViewHelper.Api.GetMainSize().x / 2, BCViewHelper.Api.GetMainSize().y / 2);
            if (Mathf.Abs(to.x) > half.x)
            {
                _direction.x = -_direction.x;
                to.x = Mathf.Clamp(to.x, -half.x, half.x);
            }
            if (Mathf.Abs(to.y) > half.y)
            {
                _direction.y = -_direction.y;
                to.y = Mathf.Clamp(to.y, -half.y, half.y);
            }
            transform.position = to;
            transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(_direction.y, _direction.x) * Mathf.Rad2Deg - 90);
        }

        /// <summary>
        /// Back to the pool: inactive and out of the bullet content, so its slot frees up; out of the
        /// battle's registry while the battle runs (its own teardown clears that itself).
        /// </summary>
        public void Destroy()
        {
            if (BCBattleController.Api != null && BCBattleController.Api.isActiveAndEnabled)
            {
                BCBattleController.Api.RemoveBullet(this);
            }
            gameObject.SetActive(false);
            transform.SetParent(BCObjectPool.Api.transform, false);
        }
    }
}
