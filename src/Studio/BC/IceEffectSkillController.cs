using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The freeze effect: stops the given fish for duration seconds, then runs onComplete.
    /// </summary>
    public class IceEffectSkillController : MonoBehaviour
    {
        public void InitEffect(Dictionary<int, BCFish> fishList, int skillId, float duration, Action onComplete)
        {
            foreach (var fish in fishList.Values)
            {
                if (fish != null && fish.GetPathFish() != null) fish.GetPathFish().Pause();
            }
            StartCoroutine(EndEffect(fishList, duration, onComplete));
        }

        /// <summary>
        /// The fish still there swim on and the effect goes back to the pool.
        /// </summary>
        private IEnumerator EndEffect(Dictionary<int, BCFish> fishList, float duration, Action onComplete)
        {
            yield return new WaitForSeconds(duration);
            foreach (var fish in fishList.Values)
            {
                if (fish != null && fish.GetPathFish() != null) fish.GetPathFish().Resume();
            }
            if (onComplete != null) onComplete();
            BCObjectPool.Api.PushSkill(gameObject.name, gameObject);
        }
    }
}
