using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// Three lightning beams from the gun along angle. onCatchFish gets the ids of the fish they
    /// hit, onComplete runs when it is over; other players' shots pass neither.
    /// </summary>
    public class TripleLightningSkillController : MonoBehaviour
    {
        public void Init(Vector3 startPos, Vector3 targetPos, float angle, Action<List<int>> onCatchFish = null, Action onComplete = null)
        {
            // TODO: skills
        }
    }
}
