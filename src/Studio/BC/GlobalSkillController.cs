using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// A skill explosion over the whole screen; onCatchFish gets the ids of the fish it hits.
    /// </summary>
    public class GlobalSkillController : MonoBehaviour
    {
        public void Init(Vector3 targetPos, Action<List<int>> onCatchFish)
        {
            // TODO: skills
        }
    }
}
