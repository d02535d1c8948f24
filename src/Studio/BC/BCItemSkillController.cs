using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// One skill button of the skill bar. A button whose data lists further skills reports their
    /// buttons, by skill id, through the callback given to SetData.
    /// </summary>
    public class BCItemSkillController : MonoBehaviour
    {
        private IngameSkillData _data;

        public IngameSkillData Data()
        {
            return _data;
        }

        public void SetData(IngameSkillData data, Action<Dictionary<int, BCItemSkillController>> onExtraSkills)
        {
            _data = data;
            // TODO: skills
        }

        public void Cooldown(float cooldownTime, Action onComplete)
        {
            // TODO: skills
        }

        /// <summary>
        /// Seconds of cooldown left, 0 when the skill is ready.
        /// </summary>
        public float CheckSkillCoolDown()
        {
            // TODO: skills
            return 0f;
        }

        public void Selected()
        {
            // TODO: skills
        }

        public void UnSelected()
        {
            // TODO: skills
        }

        public void HideExtraButton()
        {
            // TODO: skills
        }

        public void SetSkillQuantity(EnumIngameSkillType skillType, int id, int quantity)
        {
            // TODO: skills
        }

        public void SetSkillQuantityText(string text)
        {
            // TODO: skills
        }

        public void SetSkillText(string text)
        {
            // TODO: skills
        }

        public void ChangeGunSkillIcon(int skillId)
        {
            // TODO: skills
        }
    }
}
