using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// Coins of a small fish flying from the fish to the gun with the gold won.
    /// </summary>
    public class BCSmallFishFX : MonoBehaviour
    {
        public Text GoldText;

        public void Init(int goldEffect, long goldReward, Vector3 fishPos, Vector3 gunPos)
        {
            GoldText.text = Utils.ToMoneyFormat(goldReward);
            transform.position = fishPos;
            LeanTween.move(gameObject, gunPos, 3f).setOnComplete(() => BCObjectPool.Api.PushEffect(name, gameObject));
        }
    }
}
