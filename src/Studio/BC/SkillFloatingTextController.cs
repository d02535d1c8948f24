using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// The change of a skill card count floating up (isUp) or down from its button.
    /// </summary>
    public class SkillFloatingTextController : MonoBehaviour
    {
        public Text QuantityText;
        public float Distance = 50f;

        /// <summary>
        /// Example: up with 3 shows "+3", down with -1 shows "-1".
        /// </summary>
        public void InitText(bool isUp, int quantity)
        {
            QuantityText.text = (isUp ? "+" : string.Empty) + quantity;
            LeanTween.moveLocalY(gameObject, transform.localPosition.y + (isUp ? Distance : -Distance), 1f);
        }
    }
}
