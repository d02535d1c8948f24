using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The change of a skill card count floating up (isUp) or down from its button.
    /// </summary>
    public class SkillFloatingTextController : MonoBehaviour
    {
        public void InitText(bool isUp, int quantity)
        {
            // TODO: skills
        }
    }
}
