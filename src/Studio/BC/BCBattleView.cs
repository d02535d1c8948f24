using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// The battle screen: the layers fish, bullets, nets and effects are put in, the desks of the
    /// players (UserInDeskList, indexed by view station id), the skill bars and the battle panels.
    /// </summary>
    public class BCBattleView : MonoBehaviour
    {
        public BCBattleBackground BackGround;
        public Transform FishContent;
        public Transform BulletContent;
        public Transform MyselfBulletContent;
        public Transform NetContent;
        public Transform EffectContent;
        public Transform TopPriorityContent;
        public List<BCUserInDeskView> UserInDeskList;
        public BCItemSkillView SkillGroupsView;
        public BCItemSkillView MultipleShotGroupsView;
        public BCRoomQuestView RoomQuest;
        public BCUserQuestView UserQuest;
        public BCWorldBossView WorldBoss;
        public BCBattleLeaderBoardView RightScene_LeaderBoard;
        public bool IsFlipFish;
        public int CurrentStationId;
        /// <summary>
        /// The settings menu with its quit button.
        /// </summary>
        public GameObject SettingPanel;
        /// <summary>
        /// The energy skill's button, shown while our energy is full.
        /// </summary>
        public Button EnergySkillButton;
        public BCLockFish LockFish;

        private float _lockFishEndTime;

        /// <summary>
        /// A new match on the reused view: the background loads, the settings menu is folded.
        /// </summary>
        public void InitBattle()
        {
            BackGround.Init(null);
            SetSettingPanelState(true);
            SkillGroupsView.SetUpSkillGroupView(BCCache.Api.DataConfig.IngameSkills);
            MultipleShotGroupsView.SetUpSkillGroupView(BCCache.Api.DataConfig.MultipleShotSkills);
        }

        /// <summary>
        /// The room is in: the background fades in.
        /// </summary>
        public void OnPreloadComplete()
        {
            BackGround.BackgroundFadeAway(false);
        }

        /// <summary>
        /// Every desk empty and hidden.
        /// </summary>
        public void ResetBattleBoard()
        {
            for (var i = 0; i < UserInDeskList.Count; i++)
            {
                UserLeft(i);
            }
        }

        /// <summary>
        /// Our own desk, at a view station; the skills act from it.
        /// </summary>
        public void MySelf(UserInDeskInfo userInDeskInfo)
        {
            CurrentStationId = userInDeskInfo.StationId;
            UserCome(userInDeskInfo);
            BCConfig.Api.MyselfGunKindInfo = UserInDeskList[userInDeskInfo.StationId].CurrentGunKindInfo;
            UserUpdateLevel(userInDeskInfo.StationId, BCBattleController.Api.MyselfLevel);
            SkillController.Api.SetUp(userInDeskInfo.StationId, this);
        }

        public void UserCome(UserInDeskInfo userInDeskInfo)
        {
            UserInDeskList[userInDeskInfo.StationId].SetData(userInDeskInfo);
        }

        public void UserLeft(int stationId)
        {
            UserInDeskList[stationId].UserInfo = null;
            UserInDeskList[stationId].gameObject.SetActive(false);
        }

        /// <summary>
        /// -1 when no desk holds the user.
        /// </summary>
        public int GetStationIDBaseOnUserID(int userId)
        {
            return UserInDeskList.FindIndex(x => x.UserInfo != null && x.UserInfo.UserId == userId);
        }

        public Vector3 GetGunPositon(int stationId)
        {
            return UserInDeskList[stationId].Gun.transform.position;
        }

        /// <summary>
        /// Where bullets leave the gun: its turning part.
        /// </summary>
        public Vector3 GetBulletPosition(int stationId)
        {
            return UserInDeskList[stationId].Gun.GunObject.transform.position;
        }

        public Vector3 GetPlayerAvatarPosition(int stationId)
        {
            return UserInDeskList[stationId].AvatarImage.transform.position;
        }

        public GunKindInfo GetGunKindFromStationID(int stationId)
        {
            return UserInDeskList[stationId].CurrentGunKindInfo;
        }

        public BulletMultipleInfo GetBulletMultipleFromStationID(int stationId)
        {
            return UserInDeskList[stationId].CurrentBulletMultiple;
        }

        /// <summary>
        /// Turns the gun to the shot; another player's shot brings the gold left after it.
        /// </summary>
        public void UserShot(int stationId, float angle, int bulletMultiple = 0, int gunId = 0, long gold = 0)
        {
            UserUpdateGunShot(stationId, angle);
            if (stationId != CurrentStationId)
            {
                UserUpdateGold(stationId, gold);
            }
        }

        public void UserUpdateGold(int stationId, long gold)
        {
            var desk = UserInDeskList[stationId];
            if (desk.UserInfo != null)
            {
                desk.UserInfo.Gold = gold;
            }
            desk.GoldText.text = Utils.ToMoneyFormat(gold);
        }

        /// <summary>
        /// The gold counts up to the new total.
        /// </summary>
        public void UserUpdateGoldCatchFish(int stationId, long gold)
        {
            var desk = UserInDeskList[stationId];
            var current = desk.UserInfo != null ? desk.UserInfo.Gold : 0;
            if (desk.UserInfo != null)
            {
                desk.UserInfo.Gold = gold;
            }
            desk.GoldText.GetComponent<BCMoneyCounter>().SetGold(gold, current);
        }

        public void UserUpdateLevel(int stationId, int level)
        {
            UserInDeskList[stationId].LevelText.text = level.ToString();
        }

        /// <summary>
        /// The gun points up at 90 degrees.
        /// </summary>
        public void UserUpdateGunShot(int stationId, float angle)
        {
            UserInDeskList[stationId].Gun.GunObject.transform.localRotation = Quaternion.Euler(0, 0, angle - 90);
        }

        /// <summary>
        /// A skill armed on the desk's gun (a positive id) locks its gun change; 0 or below gives
        /// back the normal gun.
        /// </summary>
        public void UserUpdateGunSkill(int stationId, int skillId)
        {
            UserInDeskList[stationId].ChangeGunButton.interactable = skillId <= 0;
        }

        private void OnEnable()
        {
            BCGameController.Api.OnUpdateInventory += UpdateItemCardQuantities;
        }

        private void OnDisable()
        {
            BCGameController.Api.OnUpdateInventory -= UpdateItemCardQuantities;
        }

        /// <summary>
        /// The lobby's UPDATE_INVENTORY during a battle: the skill buttons show the casts the cards
        /// left give, the gun skill's for the gun in hand only.
        /// </summary>
        private void UpdateItemCardQuantities()
        {
            if (!BCConfig.Api.AllBattleGameState())
            {
                return;
            }
            foreach (var skill in BCCache.Api.DataConfig.SkillInfos.Values)
            {
                var item = BCModel.Api.Player.Inventory.GetItem(EnumItemType.SkillItem, skill.Id);
                var quantity = item != null ? item.Quantity / skill.NumberItemRequire : 0;
                SkillController.Api.SetItemCardQuantity(skill.Id, quantity);
                BCBattleController.Api.SetEffectItemCardQuantity(skill.Id, quantity);
            }
        }

        /// <summary>
        /// The level-up rewards: one LevelUpItem row (a copy of the inactive template) per item of
        /// each reward suite.
        /// </summary>
        public Transform LevelUpPanel;
        public LevelUpItem LevelUpItemTemplate;

        public void UserLevelUpAddItem(List<int> suiteIds)
        {
            ClearRows(LevelUpPanel, LevelUpItemTemplate.gameObject);
            foreach (var suiteId in suiteIds)
            {
                foreach (var itemData in BCCache.Api.DataConfig.GetSuiteCommonRewards(suiteId))
                {
                    var row = Instantiate(LevelUpItemTemplate, LevelUpPanel);
                    row.gameObject.SetActive(true);
                    row.InitLevelUpItem(itemData);
                }
            }
            LevelUpPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// The wing picker of our own desk: a row per owned wing (a copy of the inactive
        /// template's button and name); a row sends CHANGE_WING, whose reply closes it.
        /// </summary>
        public Transform ChangeWingPanel;
        public Button WingTemplate;

        public void ChangeActiveWing(int wingId)
        {
            ChangeWingPanel.gameObject.SetActive(false);
        }

        public void ShowChangeWingView()
        {
            ClearRows(ChangeWingPanel, WingTemplate.gameObject);
            foreach (var wingId in BCModel.Api.Player.InfoBase.WingActiveList.Keys)
            {
                var id = wingId;
                AddRow(ChangeWingPanel, WingTemplate, LanguageManager.api.GetKey("ID_ITEM_WING_NAME_" + id), () => BCBattleController.Api.SendChangeWing(id));
            }
            // After the wings, a row opens our own info (UserInfoFullView).
            AddRow(ChangeWingPanel, WingTemplate, LanguageManager.api.GetKey("ID_GUI_USER_INFO"), () =>
            {
                ChangeWingPanel.gameObject.SetActive(false);
                BCBattleController.Api.ShowUserInfo();
            });
            ChangeWingPanel.GetChild(ChangeWingPanel.childCount - 1).name = "UserInfo";
            ChangeWingPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// The quick-chat picker: a row per chat entry of the config; a row sends USER_CHAT and
        /// closes it.
        /// </summary>
        public Transform QuickChatPanel;
        public Button QuickChatTemplate;

        public void ShowQuickChat()
        {
            ClearRows(QuickChatPanel, QuickChatTemplate.gameObject);
            foreach (var chat in BCCache.Api.DataConfig.QuickChats)
            {
                var id = chat.ID;
                AddRow(QuickChatPanel, QuickChatTemplate, LanguageManager.api.GetKey(chat.LocID), () =>
                {
                    QuickChatPanel.gameObject.SetActive(false);
                    BCBattleController.Api.SendChat((data) => { }, id);
                });
            }
            QuickChatPanel.gameObject.SetActive(true);
        }

        static void ClearRows(Transform panel, GameObject template)
        {
            foreach (Transform row in panel)
            {
                if (row.gameObject != template)
                {
                    Destroy(row.gameObject);
                }
            }
        }

        static void AddRow(Transform panel, Button template, string text, UnityEngine.Events.UnityAction onClick)
        {
            var row = Instantiate(template, panel);
            row.GetComponentInChildren<Text>().text = text;
            row.onClick.AddListener(onClick);
            row.gameObject.SetActive(true);
        }

        /// <summary>
        /// True folds the settings menu away (a shot does), false opens it.
        /// </summary>
        public void SetSettingPanelState(bool state)
        {
            SettingPanel.SetActive(!state);
        }

        /// <summary>
        /// The settings menu's quit button.
        /// </summary>
        public void OnClickQuit()
        {
            if (BCConfig.Api.GameBattleData.QuitBattle != null)
            {
                BCConfig.Api.GameBattleData.QuitBattle(null);
            }
        }

        /// <summary>
        /// Only our own station has the button.
        /// </summary>
        public void SetActiveEnergySkill(int stationId, bool isActive)
        {
            if (stationId == CurrentStationId)
            {
                EnergySkillButton.gameObject.SetActive(isActive);
            }
        }

        public void OnClickEnergySkill()
        {
            SkillController.Api.ActiveUserSkill();
        }

        public void SetSkillQuantity(EnumIngameSkillType skillType, int id, int quantity, int shopId)
        {
            SkillGroupsView.SetQuantitySkill(skillType, id, quantity, shopId);
        }

        /// <summary>
        /// The cooldowns of the slow, ice and speed buttons, in that order.
        /// </summary>
        public void ResetEffectSkills(List<float> effectTimesLeft)
        {
            for (var i = 0; i < effectTimesLeft.Count; i++)
            {
                SkillGroupsView.SetCoolDownSkill(EnumIngameSkillType.EFFECT_SKILL, 101 + i, effectTimesLeft[i], null);
            }
        }

        /// <summary>
        /// The lock button shows selected while the lock effect runs and no skill holds the gun.
        /// </summary>
        public void LockFishState(bool isLock = true, bool isSkill = false)
        {
            if (isLock && CheckLockFishCoolDown() > 0f)
            {
                SkillGroupsView.SkillSelected(EnumIngameSkillType.EFFECT_SKILL, 104);
            }
            else
            {
                SkillGroupsView.SkillUnSelected(EnumIngameSkillType.EFFECT_SKILL, 104);
            }
        }

        public void UpdateLockFish(Vector2 bulletPos, Vector2 fishPos, float angle)
        {
            LockFish.SetBoardScale(transform.localScale.x);
            LockFish.Lock(bulletPos, fishPos, angle);
        }

        /// <summary>
        /// No fish is locked: the aim line goes and auto fire stops.
        /// </summary>
        public void UpdateUnLockFish()
        {
            BCBattleController.Api.IsAutoFire = false;
            LockFish.UnLock();
        }

        /// <summary>
        /// The lock effect (104) starts: for its duration a tap on a fish locks it.
        /// </summary>
        public void OnLockFishStart()
        {
            var duration = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(104).AffectDuration;
            _lockFishEndTime = Time.time + duration;
            SkillGroupsView.SetCoolDownSkill(EnumIngameSkillType.EFFECT_SKILL, 104, duration, () =>
            {
                _lockFishEndTime = 0f;
                BCBattleController.Api.CheckLockFish(false);
                UpdateUnLockFish();
                LockFishState(false, false);
            });
            LockFishContinue();
        }

        /// <summary>
        /// Seeking a fish to lock again, after a skill took the gun.
        /// </summary>
        public void LockFishContinue()
        {
            BCBattleController.Api.CheckLockFish(true);
            LockFishState();
        }

        /// <summary>
        /// Seconds left of the lock fish skill, 0 when it is not on.
        /// </summary>
        public float CheckLockFishCoolDown()
        {
            return Mathf.Max(0f, _lockFishEndTime - Time.time);
        }

        /// <summary>
        /// The jackpot boss's panel: its countdown (seconds) and its price.
        /// </summary>
        public GameObject JackpotPanel;
        public Text JackpotTimeText;
        public Text JackpotPriceText;
        private Coroutine _jackpotCountdown;

        public void ShowJackpot(int remainTime)
        {
            JackpotPanel.SetActive(true);
            _jackpotCountdown = StartCoroutine(JackpotCountdown(remainTime));
        }

        IEnumerator JackpotCountdown(int remainTime)
        {
            for (var left = remainTime; left >= 0; left--)
            {
                JackpotTimeText.text = left.GetTimeFormatString();
                yield return new WaitForSeconds(1);
            }
        }

        public void HideJackpot()
        {
            if (_jackpotCountdown != null)
            {
                StopCoroutine(_jackpotCountdown);
            }
            JackpotPanel.SetActive(false);
        }

        public void UpdateJackpotPrice(long price)
        {
            JackpotPriceText.text = Utils.ToMoneyFormat(price);
        }

        /// <summary>
        /// The challenge's panel (point, players, time left); it shows with the first of them.
        /// </summary>
        public GameObject ChallengeInfo;
        public UnityEngine.UI.Text ChallengePointText;
        public UnityEngine.UI.Text ChallengeTotalPlayerText;
        public UnityEngine.UI.Text ChallengeTimeLeftText;
        public UnityEngine.UI.Text ChallengeRankText;
        public UnityEngine.UI.Text TournamentClassText;
        private Coroutine _challengeTimeLeft;

        public void ChangeChallengeBattlePoint(long battlePoint)
        {
            ChallengeInfo.SetActive(true);
            ChallengePointText.text = Utils.ToMoneyFormat(battlePoint);
        }

        public void ChangeChallengeRank(int rank)
        {
            ChallengeInfo.SetActive(true);
            ChallengeRankText.text = rank.ToString();
        }

        public void ChangeChallengeTotalPlayer(int totalPlayer)
        {
            ChallengeInfo.SetActive(true);
            ChallengeTotalPlayerText.text = totalPlayer.ToString();
        }

        /// <summary>
        /// Counts the seconds left down to zero, once a second; a new time replaces the count.
        /// </summary>
        public void InitChallengeTimeLeft(long timeLeft)
        {
            ChallengeInfo.SetActive(true);
            if (_challengeTimeLeft != null)
            {
                StopCoroutine(_challengeTimeLeft);
            }
            _challengeTimeLeft = StartCoroutine(ChallengeTimeLeft((int)timeLeft));
        }

        private System.Collections.IEnumerator ChallengeTimeLeft(int seconds)
        {
            for (; seconds >= 0; seconds--)
            {
                ChallengeTimeLeftText.text = seconds.GetTimeFormat();
                yield return new WaitForSeconds(1);
            }
        }

        public void ChangeTournamentClassText(string text)
        {
            ChallengeInfo.SetActive(true);
            TournamentClassText.text = text;
        }
    }
}
