using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// Coins and gold text of a medium fish flying from the fish to the gun.
    /// </summary>
    public class BCMediumFishFX : MonoBehaviour
    {
        public Text GoldText;

        public void Init(long goldReward, Vector3 fishPos, Vector3 gunPos)
        {
            GoldText.text = Utils.ToMoneyFormat(goldReward);
            transform.position = fishPos;
            LeanTween.move(gameObject, gunPos, 3f).setOnComplete(() => BCObjectPool.Api.PushEffect(name, gameObject));
        }
    }
}
