using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// One player's desk on the battle screen: avatar, gold and gem, gun, and the skill effects
    /// shown on it, kept by name.
    /// </summary>
    public class BCUserInDeskView : MonoBehaviour
    {
        public Image AvatarImage;
        public Text GoldText;
        public Text GemText;
        public Button ChangeGunButton;
        public BCGunView Gun;
        public Transform MedalPosition;
        public UserInDeskInfo UserInfo;
        public GunKindInfo CurrentGunKindInfo;
        public BulletMultipleInfo CurrentBulletMultiple;
        public int CurrentGunGroupID;
        public int CurrentGunKindID;
        public bool IsShowTaskButton;

        private readonly Dictionary<string, GameObject> _skills = new Dictionary<string, GameObject>();

        public void AddSkill(string skillName, GameObject skillGo)
        {
            _skills[skillName] = skillGo;
        }

        /// <summary>
        /// Null when no skill effect of that name is on the desk.
        /// </summary>
        public GameObject GetSkill(string skillName)
        {
            GameObject skillGo;
            _skills.TryGetValue(skillName, out skillGo);
            return skillGo;
        }

        public void PushSkill(string skillName)
        {
            // TODO: skills
        }

        public void PushAllSkills()
        {
            // TODO: skills
        }

        public void ChangeUserSkillPercent(int percent)
        {
            // TODO: skills
        }

        public void UpdateGunKindID(int stationId, int bulletMultiple, int gunId)
        {
            // TODO: battle
        }

        public void UpdateMultipleShot(int bulletMultiple)
        {
            // TODO: battle
        }

        public void UpdateGem(long gem)
        {
            // TODO: battle
        }

        public void ChangeAvatar(string avatarId)
        {
            // TODO: battle
        }

        public void ChangeUserWing(int wingId)
        {
            // TODO: battle
        }

        public void ShowChatMessage(int chatId)
        {
            // TODO: battle
        }

        public void ShowNotify(bool isShow)
        {
            // TODO: battle
        }

        public void OnHideTaskButtonClick()
        {
            // TODO: battle
        }
    }
}
