using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// Gold won shown big, then flown from the start position to the target; sign goes before the
    /// amount when showSign is set.
    /// </summary>
    public class BCBigFishFX : MonoBehaviour
    {
        public Text GoldText;

        public void Init(long goldReward, Vector3 startPos, Vector3 targetPos, bool showSign = false, string sign = "")
        {
            GoldText.text = (showSign ? sign : string.Empty) + Utils.ToMoneyFormat(goldReward);
            transform.position = startPos;
            LeanTween.move(gameObject, targetPos, 3f).setOnComplete(() => BCObjectPool.Api.PushEffect(name, gameObject));
        }
    }
}
