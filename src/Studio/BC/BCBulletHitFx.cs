using System;
using System.Collections;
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
        /// <summary>
        /// Seconds the net shows.
        /// </summary>
        public float Duration = 0.5f;

        /// <summary>
        /// The live fish within gunRadius of the net are hit; the net folds after Duration.
        /// </summary>
        public void Init(int stationId, int gunRadius, int bulletMultiple, int gunId, Action<List<int>, int, int> onCatchFish = null)
        {
            var listFishId = new List<int>();
            foreach (var fish in BCBattleController.Api.FishManager.Values)
            {
                if (fish == null || !fish.gameObject.activeInHierarchy)
                {
                    continue;
                }

                var distance = fish.transform.position - transform.position;
                distance.z = 0;
                if (distance.magnitude <= gunRadius)
                {
                    listFishId.Add(fish.FishId);
                    fish.PlayBulletHit();
                }
            }

            if (onCatchFish != null && listFishId.Count > 0)
            {
                onCatchFish(listFishId, bulletMultiple, gunId);
            }

            StartCoroutine(Fold());
        }

        private IEnumerator Fold()
        {
            yield return new WaitForSeconds(Duration);
            gameObject.SetActive(false);
        }
    }
}
