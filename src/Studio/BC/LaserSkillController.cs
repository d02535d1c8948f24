using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The energy skill's beam from the gun along angle. onCatchFish gets the ids of the fish it
    /// hits, onComplete runs when it is over; other players' shots pass neither.
    /// </summary>
    public class LaserSkillController : MonoBehaviour
    {
        public void Init(Vector3 startPos, Vector3 targetPos, float angle, Action<List<int>> onCatchFish = null, Action onComplete = null)
        {
            // TODO: skills
        }
    }
}
