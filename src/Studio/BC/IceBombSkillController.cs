using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// A skill projectile that flies from the start to the target and explodes there.
    /// onCatchFish gets the ids of the fish in the blast, onComplete runs when it is over; other
    /// players' shots pass neither.
    /// </summary>
    public class IceBombSkillController : MonoBehaviour
    {
        public float Speed = 1500f;
        public float Radius = 200f;
        /// <summary>
        /// Seconds the explosion shows before onComplete.
        /// </summary>
        public float ExplosionTime = 1f;

        public void Init(Vector3 startPos, Vector3 targetPos, SkillItemData skillData, Action<List<int>> onCatchFish = null, Action onComplete = null)
        {
            transform.position = startPos;
            StartCoroutine(Fly(targetPos, onCatchFish, onComplete));
        }

        private IEnumerator Fly(Vector3 targetPos, Action<List<int>> onCatchFish, Action onComplete)
        {
            var start = transform.position;
            var distance = (targetPos - start).magnitude;
            for (var time = 0f; time * Speed < distance; time += Time.deltaTime)
            {
                transform.position = start + (targetPos - start) * (time * Speed / distance);
                yield return null;
            }
            transform.position = targetPos;

            // The fish whose centre is in the blast.
            var fishIds = new List<int>();
            foreach (var fish in BCBattleController.Api.FishManager.Values)
            {
                if (fish != null && ((Vector2)fish.transform.position - (Vector2)targetPos).magnitude <= Radius)
                {
                    fishIds.Add(fish.FishId);
                }
            }
            if (onCatchFish != null) onCatchFish(fishIds);

            yield return new WaitForSeconds(ExplosionTime);
            if (onComplete != null) onComplete();
        }
    }
}
