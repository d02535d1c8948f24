using System.Collections.Generic;
using UnityEngine;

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
        /// A new match on the reused view: the background loads, the settings menu is folded.
        /// </summary>
        public void InitBattle()
        {
            BackGround.Init(null);
            SetSettingPanelState(true);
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

        public void UserUpdateGunSkill(int stationId, int skillId)
        {
            // TODO: battle
        }

        public void UserLevelUpAddItem(List<int> suiteIds)
        {
            // TODO: battle
        }

        public void ChangeActiveWing(int wingId)
        {
            // TODO: battle
        }

        public void ShowChangeWingView()
        {
            // TODO: battle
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

        public void SetActiveEnergySkill(int stationId, bool isActive)
        {
            // TODO: skills
        }

        public void SetSkillQuantity(EnumIngameSkillType skillType, int id, int quantity, int shopId)
        {
            SkillGroupsView.SetQuantitySkill(skillType, id, quantity, shopId);
        }

        public void ResetEffectSkills(List<float> effectTimesLeft)
        {
            // TODO: skills
        }

        public void LockFishState(bool isLock = true, bool isSkill = false)
        {
            // TODO: battle
        }

        public void UpdateLockFish(Vector2 bulletPos, Vector2 fishPos, float angle)
        {
            // TODO: battle
        }

        public void UpdateUnLockFish()
        {
            // TODO: battle
        }

        public void OnLockFishStart()
        {
            // TODO: skills
        }

        public void LockFishContinue()
        {
            // TODO: skills
        }

        /// <summary>
        /// Seconds left of the lock fish skill, 0 when it is not on.
        /// </summary>
        public float CheckLockFishCoolDown()
        {
            // TODO: skills
            return 0f;
        }

        public void ShowJackpot(int remainTime)
        {
            // TODO: battle
        }

        public void HideJackpot()
        {
            // TODO: battle
        }

        public void UpdateJackpotPrice(long price)
        {
            // TODO: battle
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
