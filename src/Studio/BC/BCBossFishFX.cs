using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// Gold won from a boss; without a gun (no seat) the gold does not fly to it.
    /// </summary>
    public class BCBossFishFX : MonoBehaviour
    {
        public Text GoldText;

        public void Init(long goldReward, Vector3 fishPos, Vector3 gunPos, bool hasGun = true)
        {
            GoldText.text = Utils.ToMoneyFormat(goldReward);
            transform.position = fishPos;
            LeanTween.move(gameObject, hasGun ? gunPos : fishPos, 3f).setOnComplete(() => BCObjectPool.Api.PushEffect(name, gameObject));
        }
    }
}
