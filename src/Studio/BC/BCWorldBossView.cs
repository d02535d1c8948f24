using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// The countdown to the next world boss with its kind and multiple range.
    /// </summary>
    public class BCWorldBossView : MonoBehaviour
    {
        public BCDynamicImage FishImage;
        public Text TimeText;
        public Text MultipleText;
        private Coroutine _countdown;

        /// <summary>
        /// Counts the seconds down to the boss, then hides.
        /// </summary>
        public void WorldBossInit(float nextSpawnTime, int bossKind, int multipleMin, int multipleMax)
        {
            FishImage.SetImage(BCCache.Api.DataConfig.FishWiki[bossKind].Asset2D);
            MultipleText.text = "x" + multipleMin + " - x" + multipleMax;
            gameObject.SetActive(true);
            if (_countdown != null)
            {
                StopCoroutine(_countdown);
            }
            _countdown = StartCoroutine(Countdown((int) System.Math.Ceiling(nextSpawnTime)));
        }

        IEnumerator Countdown(int left)
        {
            for (; left > 0; left--)
            {
                TimeText.text = left.GetTimeFormatString();
                yield return new WaitForSeconds(1);
            }
            gameObject.SetActive(false);
        }
    }
}
