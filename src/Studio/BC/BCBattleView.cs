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

        public void InitBattle()
        {
            // TODO: battle
        }

        public void OnPreloadComplete()
        {
            // TODO: battle
        }

        public void ResetBattleBoard()
        {
            // TODO: battle
        }

        public void MySelf(UserInDeskInfo userInDeskInfo)
        {
            // TODO: battle
        }

        public void UserCome(UserInDeskInfo userInDeskInfo)
        {
            // TODO: battle
        }

        public void UserLeft(int stationId)
        {
            // TODO: battle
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
            // TODO: battle
            return Vector3.zero;
        }

        public Vector3 GetBulletPosition(int stationId)
        {
            // TODO: battle
            return Vector3.zero;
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

        public void UserShot(int stationId, float angle, int bulletMultiple = 0, int gunId = 0, long gold = 0)
        {
            // TODO: battle
        }

        public void UserUpdateGold(int stationId, long gold)
        {
            // TODO: battle
        }

        public void UserUpdateGoldCatchFish(int stationId, long gold)
        {
            // TODO: battle
        }

        public void UserUpdateLevel(int stationId, int level)
        {
            // TODO: battle
        }

        public void UserUpdateGunShot(int stationId, float angle)
        {
            // TODO: battle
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

        public void SetSettingPanelState(bool state)
        {
            // TODO: battle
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

        public void ChangeChallengeBattlePoint(long battlePoint)
        {
            // TODO: challenge
        }

        public void ChangeChallengeRank(int rank)
        {
            // TODO: tournament
        }

        public void ChangeChallengeTotalPlayer(int totalPlayer)
        {
            // TODO: challenge
        }

        public void InitChallengeTimeLeft(long timeLeft)
        {
            // TODO: challenge
        }

        public void ChangeTournamentClassText(string text)
        {
            // TODO: tournament
        }
    }
}
