using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The hint shown for the armed skill; param fills the hint text.
    /// </summary>
    public class SkillHintView : MonoBehaviour
    {
        public void SetData(SkillHintData data, string[] param)
        {
            // TODO: skills
        }
    }
}
