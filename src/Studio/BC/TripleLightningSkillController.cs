using System;
using System.Collections;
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
        public float Width = 100f;
        /// <summary>
        /// Degrees between the middle beam and each side beam.
        /// </summary>
        public float Spread = 15f;
        /// <summary>
        /// Seconds the beam shows before onComplete.
        /// </summary>
        public float Duration = 1.5f;

        public void Init(Vector3 startPos, Vector3 targetPos, float angle, Action<List<int>> onCatchFish = null, Action onComplete = null)
        {
            transform.position = startPos;
            transform.localRotation = Quaternion.Euler(0, 0, angle - 90);
            if (onCatchFish != null) onCatchFish(FishOnBeams(startPos, Width, angle - Spread, angle, angle + Spread));
            StartCoroutine(Complete(onComplete));
        }

        private IEnumerator Complete(Action onComplete)
        {
            yield return new WaitForSeconds(Duration);
            if (onComplete != null) onComplete();
        }

        /// <summary>
        /// The fish whose centre lies within half the width of a beam from startPos at one of the angles (the laser's one beam too).
        /// </summary>
        internal static List<int> FishOnBeams(Vector3 startPos, float width, params float[] angles)
        {
            var fishIds = new List<int>();
            foreach (var fish in BCBattleController.Api.FishManager.Values)
            {
                if (fish == null)
                {
                    continue;
                }
                var offset = fish.transform.position - startPos;
                foreach (var angle in angles)
                {
                    var x = Mathf.Cos(angle * Mathf.Deg2Rad);
                    var y = Mathf.Sin(angle * Mathf.Deg2Rad);
                    var along = offset.x * x + offset.y * y;
                    if (along >= 0 && Mathf.Abs(offset.y * x - offset.x * y) <= width / 2)
                    {
                        fishIds.Add(fish.FishId);
                        break;
                    }
                }
            }
            return fishIds;
        }

    }
}
