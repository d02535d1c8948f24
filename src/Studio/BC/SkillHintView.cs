using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// The hint shown for the armed skill; param fills the hint text.
    /// </summary>
    public class SkillHintView : MonoBehaviour
    {
        public Text HintText;

        public void SetData(SkillHintData data, string[] param)
        {
            HintText.text = LanguageManager.api.GetKey(data.Loc_id, param ?? new string[0]);
            Color color;
            if (ColorUtility.TryParseHtmlString(data.Color_id, out color))
            {
                HintText.color = color;
            }
        }
    }
}
