using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// The medal shown for a big catch, at the catcher's gun.
    /// </summary>
    public class MedalFX : MonoBehaviour
    {
        public Text GoldText;

        public void InitMedal(long goldReward, int fishKind, Vector3 gunPos, float shareTime = 0)
        {
            GoldText.text = Utils.ToMoneyFormat(goldReward);
            LeanTween.delayedCall(2f + shareTime, () => BCObjectPool.Api.PushEffect(name, gameObject));
        }
    }
}
