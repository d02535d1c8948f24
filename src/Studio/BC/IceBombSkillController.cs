using System;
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
        public void Init(Vector3 startPos, Vector3 targetPos, SkillItemData skillData, Action<List<int>> onCatchFish = null, Action onComplete = null)
        {
            // TODO: skills
        }
    }
}
