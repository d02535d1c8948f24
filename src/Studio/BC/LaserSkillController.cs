using System;
using System.Collections;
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
        public float Width = 150f;
        /// <summary>
        /// Seconds the beam shows before onComplete.
        /// </summary>
        public float Duration = 1.5f;

        public void Init(Vector3 startPos, Vector3 targetPos, float angle, Action<List<int>> onCatchFish = null, Action onComplete = null)
        {
            transform.position = startPos;
            transform.localRotation = Quaternion.Euler(0, 0, angle - 90);
            if (onCatchFish != null) onCatchFish(TripleLightningSkillController.FishOnBeams(startPos, Width, angle));
            StartCoroutine(Complete(onComplete));
        }

        private IEnumerator Complete(Action onComplete)
        {
            yield return new WaitForSeconds(Duration);
            if (onComplete != null) onComplete();
        }

    }
}
