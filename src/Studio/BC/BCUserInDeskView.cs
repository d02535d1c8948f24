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
        public Text NickText;
        public Text LevelText;
        public Text GoldText;
        public Text GemText;
        public Button ChangeGunButton;
        public Text EnergyText;
        public BCGunView Gun;
        public Transform MedalPosition;
        public UserInDeskInfo UserInfo;
        public GunKindInfo CurrentGunKindInfo;
        public BulletMultipleInfo CurrentBulletMultiple;
        public int CurrentGunGroupID;
        public int CurrentGunKindID;
        public bool IsShowTaskButton;

        private readonly Dictionary<string, GameObject> _skills = new Dictionary<string, GameObject>();

        /// <summary>
        /// Shows the desk with the player's nick, gold, gem, avatar, gun and wing.
        /// </summary>
        public void SetData(UserInDeskInfo userInfo)
        {
            UserInfo = userInfo;
            NickText.text = userInfo.Nickname;
            GoldText.text = Utils.ToMoneyFormat(userInfo.Gold);
            UpdateGem(userInfo.Gem);
            ChangeAvatar(userInfo.AvatarID);
            UpdateGunKindID(userInfo.StationId, userInfo.PKBulletMultiple, userInfo.ActiveGun);
            ChangeUserWing(userInfo.ActiveWing);
            gameObject.SetActive(true);
        }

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

        /// <summary>
        /// The skill effect of that name goes back to the pool.
        /// </summary>
        public void PushSkill(string skillName)
        {
            GameObject skillGo;
            if (_skills.TryGetValue(skillName, out skillGo))
            {
                _skills.Remove(skillName);
                BCObjectPool.Api.PushSkill(skillName, skillGo);
            }
        }

        public void PushAllSkills()
        {
            foreach (var skill in _skills)
            {
                BCObjectPool.Api.PushSkill(skill.Key, skill.Value);
            }
            _skills.Clear();
        }

        public void ChangeUserSkillPercent(int percent)
        {
            EnergyText.text = percent + "%";
        }

        public void UpdateGunKindID(int stationId, int bulletMultiple, int gunId)
        {
            CurrentGunKindID = gunId;
            CurrentGunKindInfo = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(gunId);
            CurrentGunGroupID = CurrentGunKindInfo.GroupID;
            UpdateMultipleShot(bulletMultiple);
        }

        /// <summary>
        /// The gun's multiple of that money, its first one when it has none; a copy, as a desk
        /// may change its Money.
        /// </summary>
        public void UpdateMultipleShot(int bulletMultiple)
        {
            var multiple = CurrentGunKindInfo.BulletMultiple.Find(x => x.Money == bulletMultiple) ?? CurrentGunKindInfo.BulletMultiple[0];
            CurrentBulletMultiple = new BulletMultipleInfo().Parse(multiple.Money, multiple.LevelIndex);
        }

        public void UpdateGem(long gem)
        {
            GemText.text = Utils.ToMoneyFormat(gem);
        }

        /// <summary>
        /// An avatar id the config does not list keeps the current image.
        /// </summary>
        public void ChangeAvatar(string avatarId)
        {
            var avatarData = BCCache.Api.DataConfig.Asset2d[EnumDynamicImageType.Avatar].Find(x => x.Id == avatarId);
            if (avatarData != null)
            {
                BCResource.Api.LoadAsset2d(EnumDynamicImageType.Avatar, avatarData.Asset, (sprite) => AvatarImage.sprite = sprite);
            }
        }

        /// <summary>
        /// The wing behind the desk's avatar; none for 0.
        /// </summary>
        public BCDynamicImage WingImage;

        public void ChangeUserWing(int wingId)
        {
            WingKindInfo wing;
            var hasWing = BCCache.Api.DataConfig.Skins.Wings.TryGetValue(wingId, out wing);
            WingImage.gameObject.SetActive(hasWing);
            if (hasWing)
            {
                WingImage.SetImage(wing.Asset2d);
            }
        }

        /// <summary>
        /// The quick chat's bubble over the desk, with its text.
        /// </summary>
        public Text ChatText;

        public void ShowChatMessage(int chatId)
        {
            var chat = BCCache.Api.DataConfig.QuickChats.Find(x => x.ID == chatId);
            if (chat != null)
            {
                ChatText.text = LanguageManager.api.GetKey(chat.LocID);
                ChatText.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The task button's notice of a finished quest; while it shows, the desk does not fire.
        /// </summary>
        public GameObject TaskButton;

        public void ShowNotify(bool isShow)
        {
            IsShowTaskButton = isShow;
            TaskButton.SetActive(isShow);
        }

        public void OnHideTaskButtonClick()
        {
            ShowNotify(false);
        }

        /// <summary>
        /// The avatar's button: our own opens the wing picker, another player's their info.
        /// </summary>
        public Button AvatarButton;

        private void Start()
        {
            AvatarButton.onClick.AddListener(OnClickAvatar);
        }

        public void OnClickAvatar()
        {
            if (UserInfo == null)
            {
                return;
            }
            if (UserInfo.UserId == BCBattleController.Api.MySelfInfo.UserId)
            {
                BCBattleController.Api.ShowChangeWingView();
            }
            else
            {
                BCBattleController.Api.ShowOtherUserInfo(UserInfo.StationId, UserInfo.UserId);
            }
        }
    }
}
