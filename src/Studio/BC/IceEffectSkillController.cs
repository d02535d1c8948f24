using System;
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
            // TODO: skills
        }
    }
}
