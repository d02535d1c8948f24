/*
 * Drives every special skill in a shared fishing battle, from the local button press to the
 * effects shown for all stations. A local cast first checks skill cards or energy and shows the
 * cast effects and hint. Its fire data then goes out through SendFireSkill, and the echo comes
 * back into FireSkillResponse, which feeds FireSkill. FireSkill picks a projectile, beam, global
 * explosion or timed effect by skill id, and only the caster reports the fish it hits. SkillId,
 * IsReadyCastSkill and IsCastSkill hold the one pending local cast, and OnSkillCompleteAction
 * clears them. A demo path builds the same response locally and skips the network.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// Skill controller.
    /// </summary>
    public class SkillController : MonoBehaviour
    {
        /// <summary>
        /// Gate checked by every activation entry point; this class sets it to true again on each
        /// completion and in SkillAppear.
        /// </summary>
        public bool IsReadyCastSkill = true;
        /// <summary>
        /// Starts false, so the multi-shot toggle does nothing until some code outside this class
        /// enables it; ActiveGunMultiple clears it and the 1 second cooldown callback sets it back.
        /// </summary>
        public bool IsReadyChangeMultiShot;
        /// <summary>
        /// Mirrors the energy bar: UpdateUserSkillEnergy sets it when the percent reaches 100, and
        /// ActiveUserSkill clears it as soon as the energy is spent.
        /// </summary>
        public bool IsReadyCastUserSkill;
        /// <summary>
        /// Set when fire data is sent (or in the demo, when it is dispatched locally) and cleared
        /// by OnSkillCompleteAction.
        /// </summary>
        public bool IsCastSkill;
        /// <summary>
        /// Id of the local skill now pending or in flight; 0 means none, and the activation methods
        /// refuse to start while it is 1 or more.
        /// </summary>
        public int SkillId; // the gun skill hien tai
        /// <summary>
        /// Backing field for the lazily created singleton returned by Api.
        /// </summary>
        private static SkillController _api;
        /// <summary>
        /// Skill id to effect type for timed effects that are now running for the local player;
        /// filled by the stun effect and emptied when its timer ends.
        /// </summary>
        private Dictionary<int, SKILL_EFFECT_TYPE> _gunSkillEffectDict;

        /// <summary>
        /// These three timers are read by ActiveEffectSkill, which needs 0 before casting, and
        /// reset to 0 by the cooldown callbacks in SetCoolDownEffectAllSkills.
        /// </summary>
        public float IceSkillEffectTimeLeft = 0f;
        public float SlowSkillEffectTimeLeft = 0f;
        public float SpeedSkillEffectTimeLeft = 0f;

        /// <summary>
        /// Battle view that every visual call goes through; SetUp must assign it before any
        /// activation or fire method runs.
        /// </summary>
        public BCBattleView BattleView;
        /// <summary>
        /// Local player's seat index in the view's frame, used to index UserInDeskList and to tell
        /// own casts from other stations' casts.
        /// </summary>
        private int _myStationID; // the id cua minh tren ban choi

        // hieu ung dong bang
        private Dictionary<int, BCFish> _iceSkillEffectManager;

        /// <summary>
        /// Hint views cached by hint type so a hint can be shown again without another pool
        /// request; ClearAll creates or empties it.
        /// </summary>
        private SkillHintView _skillHint;
        private Dictionary<EnumSkillHint, SkillHintView> _listSkillHints;

        /// <summary>
        /// Singleton accessor: the first read creates a new GameObject carrying this component, so
        /// the instance also gets Unity's OnEnable and therefore ClearAll.
        /// </summary>
        public static SkillController Api
        {
            get
            {
                if (_api == null)
                {
                    var go = new GameObject("_SkillController");
                    _api = go.AddComponent<SkillController>();
                }
                return _api;
            }
        }

        /// <summary>
        /// Created on first access, so callers always get a dictionary and never null.
        /// </summary>
        public Dictionary<int, SKILL_EFFECT_TYPE> GunSkillEffectDict
        {
            get
            {
                if (_gunSkillEffectDict == null)
                    _gunSkillEffectDict = new Dictionary<int, SKILL_EFFECT_TYPE>();
                return _gunSkillEffectDict;
            }
        }

        /// <summary>
        /// Returns a new list of the active effect skill ids, so callers can iterate or change it
        /// while effects are added or removed.
        /// </summary>
        public List<int> SkillEffectList()
        {
            var skillList = new List<int>();
            foreach (var key in GunSkillEffectDict.Keys)
                skillList.Add(key);
            return skillList;
        }

        public int MyStationID
        {
            get { return _myStationID; }
            set { _myStationID = value; }
        }

        /// <summary>
        /// Each enable resets the cast state and the hint cache, so reopening the battle starts
        /// with no pending skill.
        /// </summary>
        private void OnEnable()
        {
            ClearAll();
        }

        /// <summary>
        /// ClearAll for reset scene battle
        /// </summary>
        public void ClearAll()
        {
            // The hint cache is emptied rather than rebuilt, so the next ActiveSkillHint for each
            // type requests a fresh view from the pool.
            IsReadyCastUserSkill = false;
            IsCastSkill = false;
            SkillId = 0;
            if (_listSkillHints == null)
                _listSkillHints = new Dictionary<EnumSkillHint, SkillHintView>();
            else
            {
                _listSkillHints.Clear();
            }
        }

        /// <summary>
        /// Must run before any cast: MyStationID indexes UserInDeskList and BattleView receives
        /// every visual call.
        /// </summary>
        public void SetUp(int myStationID, BCBattleView battleView)
        {
            MyStationID = myStationID;
            BattleView = battleView;
        }

        #region kich hoat skill

        //act skill gun
        public void ActiveGunSkill(int id)
        {
            // A gun skill can start only when no local skill is pending (SkillId 0) and the ready
            // gate is open.
            if (IsReadyCastSkill && SkillId < 1)
            {
                // The skill comes from the gun the player now holds, not from the id argument; id
                // only picks which UI slot is shown as selected.
                SkillId = BattleView.UserInDeskList[MyStationID].CurrentGunKindInfo.SkillID;

                int skillCardRequire = BCCache.Api.DataConfig.SkillInfos[SkillId].NumberItemRequire;
                // Returns the missing card count; for example a skill needing 3 cards with 1 in
                // the inventory gives 2, which opens the buy popup instead of casting.
                int skillCardNeed = CheckSkillCardNeed(SkillId, skillCardRequire);

                // Any target lock is dropped before the cast so the skill's aim is not fought by
                // the lock, then the cast effects, hint and background fade are shown.
                if (skillCardNeed == 0)
                {
                    // reset lock fish
                    BCBattleController.Api.LockFishId = 0;
                    BCBattleController.Api.IsCheckLockFish = false;
                    BCBattleController.Api.CheckLockFish(false);
                    BattleView.LockFishState();
                    BattleView.UpdateUnLockFish();

                    BattleView.SkillGroupsView.SkillSelected(EnumIngameSkillType.GUN_SKILL, id);
                    SkillAppear(SkillId);
                    BattleView.BackGround.BackgroundFadeAway(true);
                }
                else
                {
                    // SkillId is reset after the popup opens so the player can try again once
                    // cards are bought.
                    ShowQuickBuySkillCardView(EnumSkillType.GunSkill, SkillId, skillCardNeed);
                    SkillId = 0;
                }
            }
        }

        public void ActiveUserSkill()
        {
            // Same pending-skill gate as gun skills, since both share SkillId.
            if (IsReadyCastSkill && SkillId < 1)
            {
                // Needs exactly 100 percent energy and the ready flag, which UpdateUserSkillEnergy
                // sets for any value of 100 or more.
                if (IsReadyCastUserSkill && BCBattleController.Api.MySelfInfo.UserSkillPercent == 100)
                {
                    IsReadyCastUserSkill = false;
                    BCBattleController.Api.LockFishId = 0;
                    // reset energy
                    BCBattleController.Api.MySelfInfo.UserSkillPercent = 0;
                    UpdateUserSkillEnergy(BCBattleController.Api.MySelfInfo.UserSkillPercent);

                    BCBattleController.Api.IsCheckLockFish = false;
                    BCBattleController.Api.CheckLockFish(BCBattleController.Api.IsCheckLockFish);
                    BattleView.LockFishState();
                    BattleView.UpdateUnLockFish();

                    BattleView.SkillGroupsView.SkillSelected(EnumIngameSkillType.GUN_SKILL, 1);
                    // 1001 is the energy skill id, matched by the 1001 case in FireSkill and
                    // InstanceSkillNotifyFx.
                    SkillId = 1001;
                    SkillAppear(SkillId);
                    BattleView.BackGround.BackgroundFadeAway(true);
                }
            }
        }

        /// <summary>
        /// Timed effect skills (101 to 104) fire at once with no aim step: after the card check
        /// they go straight to SendFireSkill with zero angle and position.
        /// </summary>
        public void ActiveEffectSkill(int skillId)
        {
            // The cooldown is read from the UI slot for this effect, so a slot still counting down
            // blocks the cast.
            var currentCoolDown = BattleView.SkillGroupsView.ItemSkillGroups[EnumIngameSkillType.EFFECT_SKILL][skillId].CheckSkillCoolDown();  // check cd
            // Nothing happens if another local skill is pending or the slot is on cooldown.
            if (SkillId <= 0 && currentCoolDown <= 0f)
            {
                // Each case sets SkillId only when its own precondition holds; if none holds,
                // SkillId stays 0 and the card check below is skipped.
                switch (skillId)
                {
                    case 101:
                        if (SlowSkillEffectTimeLeft == 0 && SkillId == 0)
                        {
                            SkillId = 101;
                        }
                        break;

                    case 102:
                        if (IceSkillEffectTimeLeft == 0 && SkillId == 0)
                        {
                            SkillId = 102;
                        }
                        break;

                    case 103:
                        if (SpeedSkillEffectTimeLeft == 0 && SkillId == 0)
                        {
                            SkillId = 103;
                        }
                        break;

                    case 104:
                        // The lock effect is not cast again while target locking is already on.
                        if (!BCBattleController.Api.IsCheckLockFish)
                        {
                            SkillId = 104;
                        }
                        break;
                }

                if (SkillId > 0)
                {
                    // Here skillId and SkillId are equal, since SkillId was set from it just
                    // above.
                    int skillCardRequire = BCCache.Api.DataConfig.SkillInfos[skillId].NumberItemRequire;
                    int skillCardNeed = CheckSkillCardNeed(skillId, skillCardRequire);

                    if (skillCardNeed == 0)
                    {
                        // Zero angle makes FireSkill skip the gun rotation when the echo returns.
                        SendFireSkill(0f, 0f, 0f);
                    }
                    else
                    {
                        ShowQuickBuySkillCardView(EnumSkillType.EffectSkill, SkillId, skillCardNeed);
                        SkillId = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Applies a confirmed timed effect for any station; stationId is already in the view
        /// frame, and only the caster's pending state is reset.
        /// </summary>
        private void ActiveEffectSkillResponse(int skillId, int stationId)
        {
            bool isMine = (stationId == MyStationID);
            switch (skillId)
            {
                case 101:
                    // For slow, only the caster resets its pending state; the slow itself is
                    // shown for every station.
                    if (isMine) OnSkillCompleteAction(stationId);
                    EffectSkill_Stun_Start(skillId, stationId, isMine);
                    break;

                case 102:
                    // Freeze is shown for every station; the caster also clears its pending skill
                    // first.
                    if (isMine)
                    {
                        OnSkillCompleteAction(stationId);
                        EffectSkill_Ice_Start(skillId, stationId, isMine);
                    }
                    else
                    {
                        EffectSkill_Ice_Start(skillId, stationId, isMine);
                    }
                    break;

                case 103:
                    // Speed and lock change only the caster's own gun, so other stations' casts of
                    // 103 and 104 show nothing here.
                    if (isMine)
                    {
                        OnSkillCompleteAction(stationId);
                        EffectSkill_Speed_Start(skillId, stationId, isMine);
                    }
                    break;

                case 104:
                    if (isMine)
                    {
                        OnSkillCompleteAction(stationId);
                        EffectSkill_LockFish_Start();

                        ActiveSkillHint(EnumSkillHint.LOCK_FISH);
                    }
                    break;
            }
        }

        /// <summary>
        /// Toggles the gun's multi-shot level; picking the level already in use falls back to
        /// single shot.
        /// </summary>
        public void ActiveGunMultiple(int multipleID, Action<bool> OnCompleteAction = null)
        {
            if (!IsReadyChangeMultiShot)
                return;
            // The 1 second cooldown starts before the checks below, so a failed attempt also locks
            // the toggle for that second.
            IsReadyChangeMultiShot = false;
            BattleView.MultipleShotGroupsView.SetCoolDownGroupSkill(EnumIngameSkillType.MULTI_SHOT, 0, 1f, () =>
            {
                IsReadyChangeMultiShot = true;
            });
            if (BCConfig.Api.MyselfGunKindInfo == null)
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_MULTI_SHOT_GET_INFO_ERROR"));
                return;
            }
            // multipleID indexes the current gun kind's multi-shot table; the VIP check below uses
            // that entry's requirement.
            var newMultipleShotInfo = BCConfig.Api.MyselfGunKindInfo.MultipleShot[multipleID];
            if (BCModel.Api.Player.InfoBase.VIPLevel < newMultipleShotInfo.VIPRequire)
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_MULTI_SHOT_VIP_REQUIRE", new string[] { newMultipleShotInfo.VIPRequire.ToString() }));
                return;
            }
            BattleView.MultipleShotGroupsView.DeselectGroupSkill(EnumIngameSkillType.MULTI_SHOT, 0);
            // Example: current level 2 and the chosen entry is 2, so the level becomes 1, both
            // hints hide and the callback gets false; choosing 3 instead sets 3, shows the x3 hint
            // and passes true.
            if (newMultipleShotInfo.MultipleShot == BCConfig.Api.CurrentMultipleShot)
            {
                BCConfig.Api.CurrentMultipleShot = 1;
                DisableSkillHintType(EnumSkillHint.GUN_MULTIPLE_X2);
                DisableSkillHintType(EnumSkillHint.GUN_MULTIPLE_X3);
                if (OnCompleteAction != null)
                    OnCompleteAction(false);
            }
            else
            {
                BCConfig.Api.CurrentMultipleShot = newMultipleShotInfo.MultipleShot;
                // Only levels 2 and 3 have hints; any other level is set with no hint shown.
                switch (newMultipleShotInfo.MultipleShot)
                {
                    case 2:
                        ActiveSkillHint(EnumSkillHint.GUN_MULTIPLE_X2, new string[] { newMultipleShotInfo.MultipleShot.ToString() });
                        break;

                    case 3:
                        ActiveSkillHint(EnumSkillHint.GUN_MULTIPLE_X3, new string[] { newMultipleShotInfo.MultipleShot.ToString() });
                        break;
                }

                if (OnCompleteAction != null)
                    OnCompleteAction(true);
            }
        }

        #endregion kich hoat skill

        #region skill action

        /// <summary>
        /// Stores the percent on the player info, updates the seat's bar and turns the energy
        /// button on at 100 or more and off below it.
        /// </summary>
        public void UpdateUserSkillEnergy(int percent)
        {
            BCBattleController.Api.MySelfInfo.UserSkillPercent = percent;
            BattleView.UserInDeskList[MyStationID].ChangeUserSkillPercent(percent);

            if (percent >= 100)
            {
                IsReadyCastUserSkill = true;
                BattleView.SetActiveEnergySkill(MyStationID, true);
            }
            else
            {
                IsReadyCastUserSkill = false;
                BattleView.SetActiveEnergySkill(MyStationID, false);
            }
        }

        /// <summary>
        /// Shows on the gun skill slot the skill icon of the gun looked up from gunGroupId.
        /// </summary>
        public void ChangeSkillGroupIcon(int gunGroupId)
        {
            int skillId = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(gunGroupId).SkillID;
            BattleView.SkillGroupsView.SetSkillIcon(EnumIngameSkillType.GUN_SKILL, 1, skillId);
        }

        /// <summary>
        /// Shows the chosen skill on the gun for the view's current station; a positive id also
        /// clears any lock and plays the cast effects and hint, while 0 only resets the lock
        /// display.
        /// </summary>
        void SkillAppear(int skillId)
        {
            BattleView.UserUpdateGunSkill(BattleView.CurrentStationId, skillId);
            if (skillId > 0)
            {
                IsReadyCastSkill = true;
                BCBattleController.Api.LockFishId = 0;
                BattleView.UpdateUnLockFish();
                BattleView.LockFishState(false, true);
                InstanceSkillNotifyFx(skillId);
            }
            else if (skillId == 0)
            {
                BattleView.LockFishState(false, false);
            }
        }

        /// <summary>
        /// Only one hint is visible at a time: all are hidden first, then the cached view is shown
        /// again or a new one is requested from the pool.
        /// </summary>
        public void ActiveSkillHint(EnumSkillHint hintType, string[] param = null)
        {
            // disable den cac skill khac truoc khi active skill moi
            DisableAllSkillHint();
            if (_listSkillHints.ContainsKey(hintType) && _listSkillHints[hintType] != null)
            {
                _listSkillHints[hintType].gameObject.SetActive(true);
            }
            else
            {
                // The pool hands the object back through the callback, which places it under the
                // effect layer at the origin with unit scale and fills it from the hint config for
                // this type.
                BCObjectPool.Api.GetEffectAsync("GunHint", (go =>
                {
                    var skillHint = go.GetComponent<SkillHintView>();
                    go.name = "GunHint";
                    go.transform.SetParent(BattleView.EffectContent);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    go.SetActive(true);
                    skillHint.SetData(BCCache.Api.DataConfig.SkillHint[(int)hintType], param);

                    // bo hint cu khoi danh sach
                    if (_listSkillHints.ContainsKey(hintType))
                    {
                        // Any entry for this type is removed first because Dictionary.Add throws
                        // on a duplicate key, which can happen if two requests for the same type
                        // are waiting at once.
                        _listSkillHints.Remove(hintType);
                    }
                    _listSkillHints.Add(hintType, skillHint);
                }));
            }
        }

        /// <summary>
        /// Returns early when the cache is empty or not yet created; destroyed views are skipped.
        /// </summary>
        public void DisableAllSkillHint()
        {
            if (_listSkillHints == null || _listSkillHints.Count <= 0)
                return;
            foreach (KeyValuePair<EnumSkillHint, SkillHintView> kvp in _listSkillHints)
            {
                if (kvp.Value != null && kvp.Value.gameObject != null)
                    kvp.Value.gameObject.SetActive(false);
            }
        }

        public void DisableSkillHintType(EnumSkillHint hintType)
        {
            // Hides one hint type if it is cached and still alive; the cache must already exist.
            if (_listSkillHints.ContainsKey(hintType)
                && _listSkillHints[hintType] != null
                && _listSkillHints[hintType].gameObject != null)
                _listSkillHints[hintType].gameObject.SetActive(false);
        }

        /// <summary>
        /// Sends the local cast to the server with the current gun kind and SkillId; the visuals
        /// start only when the echo reaches FireSkillResponse.
        /// </summary>
        public void SendFireSkill(float angle, float posX, float posY)
        {
            IsCastSkill = true;
            // The angle is multiplied by the view factor for our station, and FireSkillResponse
            // multiplies by the factor for the sender's station on the way back.
            angle = angle * BCBattleController.Api.GetAngleView(MyStationID);
            if (BCConfig.Api.GameBattleData.SendFireSkill != null)
            {
                BCConfig.Api.GameBattleData.SendFireSkill(angle, posX, posY, BattleView.UserInDeskList[MyStationID].CurrentGunKindID, SkillId);
            }
            else
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
            }
        }

        public void FireSkillResponse(Dictionary<string, object> dataResponse)
        {
            // A nonzero "ec" shows the "es" text and ends our pending cast, so the player can cast
            // again.
            int errorCode = Utils.Get<int>(dataResponse, "ec");
            string errorString = Utils.Get<string>(dataResponse, "es");
            if (errorCode != 0)
            {
                BCViewHelper.Api.ShowMessageBox(errorString);
                OnSkillCompleteAction(MyStationID);
                return;
            }

            int stationId = Utils.Get<int>(dataResponse, "StationID");
            // The server's station id is mapped to the view's seat index before it is used with
            // UserInDeskList or compared with MyStationID.
            stationId = BCBattleController.Api.GetStationView(stationId);
            float angle = Utils.Get<float>(dataResponse, "Angle");
            float posX = Utils.Get<float>(dataResponse, "PosX");
            float posY = Utils.Get<float>(dataResponse, "PosY");
            int gunID = Utils.Get<int>(dataResponse, "GunID");
            int skillId = Utils.Get<int>(dataResponse, "SkillID");

            angle = angle * BCBattleController.Api.GetAngleView(stationId);
            FireSkill(stationId, skillId, new Vector3(posX, posY), angle, gunID);
        }

        /// <summary>
        /// Dispatches one confirmed cast by skill id for any station; isMine decides whether hits
        /// are reported and whether the caster's state is reset at the end.
        /// </summary>
        public void FireSkill(int stationId, int skillId, Vector3 desPos, float angle, int gunID)
        {
            // Effect skills send a zero angle, so the gun is turned only for aimed skills.
            if (angle != 0)
                BattleView.UserUpdateGunShot(stationId, angle);

            Vector3 bulletPosition = BattleView.GetBulletPosition(stationId);
            Vector3 gunPos = BattleView.GetGunPositon(stationId);

            var isMine = (stationId == MyStationID);
            var skillData = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillId);
            // The caster's hint is hidden once the skill really fires.
            if (isMine)
            {
                DisableAllSkillHint();
            }

            // Ids 1 to 5, 8 and 9 fire projectiles, 1001 fires the energy beam, 6 and 7 are
            // screen-wide explosions, and 101 to 104 are timed effects; unknown ids do nothing.
            switch (skillId)
            {
                case 1:     //"Bắn băng giá":
                    BachBangGiaSkill(isMine, stationId, skillData, gunID, angle, desPos, gunPos, bulletPosition); ;
                    break;

                case 2:     //Pháo đại tinh quang
                    DaTinhQuangSkill(isMine, stationId, skillData, gunID, angle, desPos, gunPos, bulletPosition);
                    break;

                case 3:     // "Tử Cực Quang"
                    TuCucQuangSkill(isMine, stationId, skillData, gunID, angle, desPos, gunPos, bulletPosition);
                    break;

                case 4:     //"Pháo hắc diện động
                    HacDienDongSkill(isMine, stationId, skillData, gunID, angle, desPos, gunPos, bulletPosition);
                    break;

                case 5:    // "Pháo hoàng thái cực"
                    HoangThaiCucSkill(isMine, stationId, skillData, gunID, angle, desPos, gunPos, bulletPosition);
                    break;

                case 1001:
                    ThanhQuangDietSkill(isMine, stationId, skillData, gunID, angle, desPos, gunPos, bulletPosition);
                    break;

                case 6:    // "Đại thạch tinh quang"
                    ThatTinhTienSkill(stationId, skillData, gunID, angle);
                    break;

                case 7:    // "Xích xoa động"
                    XichXoaDongSkill(stationId, skillData, gunID, angle);
                    break;

                case 8:     // "Pháo băng lục đích"
                    BinhLucDichSkill(isMine, stationId, skillData, gunID, angle, desPos, gunPos, bulletPosition);
                    break;

                case 9:     // "Pháo viên thiên động"
                    VienThienDongSkill(isMine, stationId, skillData, gunID, angle, desPos, gunPos, bulletPosition);
                    break;

                case 101:    // hieu ung slow
                    ActiveEffectSkillResponse(101, stationId);
                    break;

                case 102:    // hieu ung dong bang
                    ActiveEffectSkillResponse(102, stationId);
                    break;

                case 103:    // hieu ung tang toc dan
                    ActiveEffectSkillResponse(103, stationId);
                    break;

                case 104:   // khoa muc tieu
                    ActiveEffectSkillResponse(104, stationId);
                    break;
            }
        }

        #region active skill

        //action skill
        private void BachBangGiaSkill(bool isMine, int stationId, SkillItemData skillData, int gunID, float angle, Vector3 desPos, Vector3 gunPos, Vector3 bulletPosition)
        {
            // Projectile skill: the caster moves the target marker made in InstanceSkillNotifyFx
            // to the confirmed aim point.
            if (isMine)
            {
                var skill = BattleView.UserInDeskList[MyStationID].GetSkill("Skill_2_target");
                if (skill != null)
                {
                    skill.transform.position = desPos;
                }
            }

            // The projectile starts at the gun position under the bullet layer and is registered
            // on the station under its prefab name.
            CreateSkillGo("Skill_2_projectile", BattleView.BulletContent, skillBulletGo =>
            {
                BattleView.UserInDeskList[stationId].AddSkill(skillBulletGo.name, skillBulletGo);
                skillBulletGo.transform.localPosition = gunPos;

                // The muzzle effect is parented to the gun object and destroyed after 3 seconds.
                CreateSkillGo("Skill_2_fire", BattleView.UserInDeskList[stationId].Gun.GunObject.transform, skillfireGo =>
                {
                    BattleView.UserInDeskList[stationId].AddSkill(skillfireGo.name, skillfireGo);
                    Destroy(skillfireGo, 3f);
                });

                var tmp = skillBulletGo.GetComponent<IceBombSkillController>();
                // Only the caster passes hit and completion callbacks; other stations only play
                // the flight and explosion.
                if (isMine)
                {
                    BattleView.UserInDeskList[stationId].PushSkill("Skill_2_cast");
                    var tempStationId = stationId;
                    var bulletIdTemp = gunID;
                    tmp.Init(bulletPosition, desPos, skillData, fishIdList =>
                    {
                        var maxCatchFish = skillData.MaxCatchFish;
                        // Trims the hit list to MaxCatchFish; for example with a cap of 5 and 8
                        // hits, indices 7, 6 and 5 are removed, leaving the first 5. A list at or
                        // below the cap is sent as it is.
                        if (fishIdList.Count >= maxCatchFish)
                        {
                            for (var i = fishIdList.Count - 1; i >= maxCatchFish; i--)
                            {
                                fishIdList.RemoveAt(i);
                            }
                        }

                        // Once hits arrive the target marker is handed to PushSkill, then the hit
                        // fish ids are reported with the skill id and the gun id.
                        BattleView.UserInDeskList[stationId].PushSkill("Skill_2_target");
                        if (BCConfig.Api.GameBattleData.SendSkillCatchFish != null)
                        {
                            BCConfig.Api.GameBattleData.SendSkillCatchFish(skillData.Id, bulletIdTemp, fishIdList);
                        }
                        else
                        {
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                        }
                    }, () =>
                    {
                        // Completion ends the pending cast on the station captured at fire time.
                        OnSkillCompleteAction(tempStationId);
                    });
                }
                else
                {
                    tmp.Init(bulletPosition, desPos, skillData);
                }
            });
        }

        /// <summary>
        /// Same flow as the projectile above with the Skill_3 effects; bulletId receives
        /// FireSkill's gun id and is sent with the hits.
        /// </summary>
        private void DaTinhQuangSkill(bool isMine, int stationId, SkillItemData skillData, int bulletId, float angle, Vector3 desPos, Vector3 gunPos, Vector3 bulletPosition)
        {
            if (isMine)
            {
                var skill = BattleView.UserInDeskList[MyStationID].GetSkill("Skill_3_target");
                if (skill != null)
                {
                    skill.transform.position = desPos;
                }
            }

            CreateSkillGo("Skill_3_projectile", BattleView.BulletContent, skillBulletGo =>
            {
                BattleView.UserInDeskList[stationId].AddSkill(skillBulletGo.name, skillBulletGo);
                skillBulletGo.transform.localPosition = gunPos;

                CreateSkillGo("Skill_3_fire", BattleView.UserInDeskList[stationId].Gun.GunObject.transform, skillfireGo =>
                {
                    BattleView.UserInDeskList[stationId].AddSkill(skillfireGo.name, skillfireGo);
                    Destroy(skillfireGo, 3f);
                });

                var tmp = skillBulletGo.GetComponent<IceBombSkillController>();
                if (isMine)
                {
                    BattleView.UserInDeskList[MyStationID].PushSkill("Skill_3_cast");
                    var tempStationId = stationId;
                    var bulletIdTemp = bulletId;
                    tmp.Init(bulletPosition, desPos, skillData, fishIdList =>
                    {
                        if (fishIdList.Count >= skillData.MaxCatchFish)
                        {
                            for (int i = fishIdList.Count - 1; i >= skillData.MaxCatchFish; i--)
                            {
                                fishIdList.RemoveAt(i);
                            }
                        }
                        BattleView.UserInDeskList[stationId].PushSkill("Skill_3_target");
                        if (BCConfig.Api.GameBattleData.SendSkillCatchFish != null)
                        {
                            BCConfig.Api.GameBattleData.SendSkillCatchFish(skillData.Id, bulletIdTemp, fishIdList);
                        }
                        else
                        {
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                        }
                    }, () =>
                    {
                        OnSkillCompleteAction(tempStationId);
                    });
                }
                else
                {
                    tmp.Init(bulletPosition, desPos, skillData);
                }
            });
        }

        /// <summary>
        /// Beam-type skill: the effect is placed at the gun in world space and driven by angle
        /// instead of flying to a target marker.
        /// </summary>
        private void TuCucQuangSkill(bool isMine, int stationId, SkillItemData skillData, int bulletId, float angle, Vector3 desPos, Vector3 gunPos, Vector3 bulletPosition)
        {
            CreateSkillGo("Skill_4_projectile", BattleView.BulletContent, skillFireGo =>
            {
                BattleView.UserInDeskList[stationId].AddSkill(skillFireGo.name, skillFireGo);
                skillFireGo.transform.position = gunPos;

                var tmp = skillFireGo.GetComponent<TripleLightningSkillController>();
                if (isMine)
                {
                    BattleView.UserInDeskList[MyStationID].PushSkill("Skill_4_cast");
                    var bulletIdTemp = bulletId;
                    // The caster's beam starts from the gun position, while other stations' beams
                    // start from the bullet position.
                    tmp.Init(gunPos, desPos, angle, fishIdList =>
                    {
                        var maxCatchFish = skillData.MaxCatchFish;
                        if (fishIdList.Count >= maxCatchFish)
                        {
                            for (var i = fishIdList.Count - 1; i >= maxCatchFish; i--)
                            {
                                fishIdList.RemoveAt(i);
                            }
                        }

                        if (BCConfig.Api.GameBattleData.SendSkillCatchFish != null)
                        {
                            BCConfig.Api.GameBattleData.SendSkillCatchFish(skillData.Id, bulletIdTemp, fishIdList);
                        }
                        else
                        {
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                        }
                    }, () =>
                    {
                        OnSkillCompleteAction(stationId);
                    });
                }
                else
                {
                    tmp.Init(bulletPosition, desPos, angle);
                }
            });
        }

        /// <summary>
        /// Same projectile flow with the Skill_5 effects; the projectile is also activated
        /// explicitly after it is placed.
        /// </summary>
        private void HacDienDongSkill(bool isMine, int stationId, SkillItemData skillData, int bulletId, float angle, Vector3 desPos, Vector3 gunPos, Vector3 bulletPosition)
        {
            if (isMine)
            {
                var skill = BattleView.UserInDeskList[MyStationID].GetSkill("Skill_5_target");
                if (skill != null)
                {
                    skill.transform.position = desPos;
                }
            }

            CreateSkillGo("Skill_5_projectile", BattleView.BulletContent, skillBulletGo =>
            {
                BattleView.UserInDeskList[stationId].AddSkill(skillBulletGo.name, skillBulletGo);
                skillBulletGo.transform.localPosition = gunPos;
                skillBulletGo.SetActive(true);

                CreateSkillGo("Skill_5_fire", BattleView.UserInDeskList[stationId].Gun.GunObject.transform, skillfireGo =>
                {
                    BattleView.UserInDeskList[stationId].AddSkill(skillfireGo.name, skillfireGo);
                    Destroy(skillfireGo, 3f);
                });

                var tmp = skillBulletGo.GetComponent<IceBombSkillController>();
                if (isMine)
                {
                    BattleView.UserInDeskList[stationId].PushSkill("Skill_5_cast");
                    var tempStationId = stationId;
                    var bulletIdTemp = bulletId;
                    tmp.Init(bulletPosition, desPos, skillData, fishIdList =>
                    {
                        var maxCatchFish = skillData.MaxCatchFish;
                        if (fishIdList.Count >= maxCatchFish)
                        {
                            for (var i = fishIdList.Count - 1; i >= maxCatchFish; i--)
                            {
                                fishIdList.RemoveAt(i);
                            }
                        }

                        BattleView.UserInDeskList[stationId].PushSkill("Skill_5_target");
                        if (BCConfig.Api.GameBattleData.SendSkillCatchFish != null)
                        {
                            BCConfig.Api.GameBattleData.SendSkillCatchFish(skillData.Id, bulletIdTemp, fishIdList);
                        }
                        else
                        {
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                        }
                    }, () =>
                    {
                        OnSkillCompleteAction(tempStationId);
                    });
                }
                else
                {
                    tmp.Init(bulletPosition, desPos, skillData);
                }
            });
        }

        /// <summary>
        /// Same projectile flow with the Skill_6 effects.
        /// </summary>
        private void HoangThaiCucSkill(bool isMine, int stationId, SkillItemData skillData, int bulletId, float angle, Vector3 desPos, Vector3 gunPos, Vector3 bulletPosition)
        {
            if (isMine)
            {
                var skill = BattleView.UserInDeskList[MyStationID].GetSkill("Skill_6_target");
                if (skill != null)
                {
                    skill.transform.position = desPos;
                }
            }

            CreateSkillGo("Skill_6_projectile", BattleView.BulletContent, skillBulletGo =>
            {
                BattleView.UserInDeskList[stationId].AddSkill(skillBulletGo.name, skillBulletGo);
                skillBulletGo.transform.localPosition = gunPos;
                skillBulletGo.SetActive(true);

                CreateSkillGo("Skill_6_fire", BattleView.UserInDeskList[stationId].Gun.GunObject.transform, skillfireGo =>
                {
                    BattleView.UserInDeskList[stationId].AddSkill(skillfireGo.name, skillfireGo);
                    Destroy(skillfireGo, 3f);
                });

                var tmp = skillBulletGo.GetComponent<IceBombSkillController>();
                if (isMine)
                {
                    BattleView.UserInDeskList[stationId].PushSkill("Skill_6_cast");
                    var tempStationId = stationId;
                    var bulletIdTemp = bulletId;
                    tmp.Init(bulletPosition, desPos, skillData, fishIdList =>
                    {
                        var maxCatchFish = skillData.MaxCatchFish;
                        if (fishIdList.Count >= maxCatchFish)
                        {
                            for (var i = fishIdList.Count - 1; i >= maxCatchFish; i--)
                            {
                                fishIdList.RemoveAt(i);
                            }
                        }
                        BattleView.UserInDeskList[stationId].PushSkill("Skill_6_target");
                        if (BCConfig.Api.GameBattleData.SendSkillCatchFish != null)
                        {
                            BCConfig.Api.GameBattleData.SendSkillCatchFish(skillData.Id, bulletIdTemp, fishIdList);
                        }
                        else
                        {
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                        }
                    }, () =>
                    {
                        OnSkillCompleteAction(tempStationId);
                    });
                }
                else
                {
                    tmp.Init(bulletPosition, desPos, skillData);
                }
            });
        }

        /// <summary>
        /// Energy skill 1001: a beam like the one above, and the caster's energy button is hidden
        /// first.
        /// </summary>
        private void ThanhQuangDietSkill(bool isMine, int stationId, SkillItemData skillData, int bulletId, float angle, Vector3 desPos, Vector3 gunPos, Vector3 bulletPosition)
        {
            // The caster's energy button is turned off as soon as the beam fires.
            BattleView.SetActiveEnergySkill(stationId, false);
            CreateSkillGo("Skill_1_fire", BattleView.BulletContent, skillFireGo =>
            {
                BattleView.UserInDeskList[stationId].AddSkill(skillFireGo.name, skillFireGo);
                skillFireGo.transform.position = gunPos;

                var tmp = skillFireGo.GetComponent<LaserSkillController>();
                if (isMine)
                {
                    BattleView.UserInDeskList[stationId].PushSkill("Skill_1_cast");
                    var bulletIdTemp = bulletId;
                    tmp.Init(gunPos, desPos, angle, fishIdList =>
                    {
                        var maxCatchFish = skillData.MaxCatchFish;
                        if (fishIdList.Count >= maxCatchFish)
                        {
                            for (var i = fishIdList.Count - 1; i >= maxCatchFish; i--)
                            {
                                fishIdList.RemoveAt(i);
                            }
                        }

                        if (BCConfig.Api.GameBattleData.SendSkillCatchFish != null)
                        {
                            BCConfig.Api.GameBattleData.SendSkillCatchFish(skillData.Id, bulletIdTemp, fishIdList);
                        }
                        else
                        {
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                        }
                    }, () =>
                    {
                        OnSkillCompleteAction(stationId);
                    });
                }
                else
                {
                    tmp.Init(bulletPosition, desPos, angle);
                }
            });
        }

        /// <summary>
        /// Screen-wide explosion: cast and muzzle effects play on the gun, and the explosion
        /// follows on a timer instead of from a projectile hit.
        /// </summary>
        private void ThatTinhTienSkill(int stationId, SkillItemData skillData, int bulletId, float angle)
        {
            BattleView.UserInDeskList[stationId].PushSkill("Skill_7_cast");

            // This muzzle effect is parented to the gun itself rather than its gun object and
            // lasts 2 seconds.
            CreateSkillGo("Skill_7_fire", BattleView.UserInDeskList[stationId].Gun.transform, skillfireGo =>
            {
                BattleView.UserInDeskList[stationId].AddSkill(skillfireGo.name, skillfireGo);

                Destroy(skillfireGo, 2f);
                StartCoroutine(SkillExplosionStartEffect(stationId, skillData.Id, bulletId, "Skill_7_explosion"));
            });
        }

        /// <summary>
        /// Same screen-wide flow as the method above with the Skill_8 effects.
        /// </summary>
        private void XichXoaDongSkill(int stationId, SkillItemData skillData, int bulletId, float angle)
        {
            BattleView.UserInDeskList[stationId].PushSkill("Skill_8_cast");

            CreateSkillGo("Skill_8_fire", BattleView.UserInDeskList[stationId].Gun.transform, skillfireGo =>
            {
                BattleView.UserInDeskList[stationId].AddSkill(skillfireGo.name, skillfireGo);

                Destroy(skillfireGo, 2f);
                StartCoroutine(SkillExplosionStartEffect(stationId, skillData.Id, bulletId, "Skill_8_explosion"));
            });
        }

        /// <summary>
        /// Same projectile flow with the Skill_9 effects.
        /// </summary>
        private void BinhLucDichSkill(bool isMine, int stationId, SkillItemData skillData, int bulletId, float angle, Vector3 desPos, Vector3 gunPos, Vector3 bulletPosition)
        {
            if (isMine)
            {
                var skill = BattleView.UserInDeskList[MyStationID].GetSkill("Skill_9_target");
                if (skill != null)
                    skill.transform.position = desPos;
            }

            CreateSkillGo("Skill_9_projectile", BattleView.BulletContent, skillBulletGo =>
            {
                BattleView.UserInDeskList[stationId].AddSkill(skillBulletGo.name, skillBulletGo);
                skillBulletGo.transform.localPosition = gunPos;
                skillBulletGo.SetActive(true);

                CreateSkillGo("Skill_9_fire", BattleView.UserInDeskList[stationId].Gun.GunObject.transform, skillfireGo =>
                {
                    BattleView.UserInDeskList[stationId].AddSkill(skillfireGo.name, skillfireGo);
                    Destroy(skillfireGo, 3f);
                });

                var tmp = skillBulletGo.GetComponent<IceBombSkillController>();
                if (isMine)
                {
                    BattleView.UserInDeskList[stationId].PushSkill("Skill_9_cast");
                    var tempStationId = stationId;
                    var bulletIdTemp = bulletId;
                    tmp.Init(bulletPosition, desPos, skillData, fishIdList =>
                    {
                        var maxCatchFish = skillData.MaxCatchFish;
                        if (fishIdList.Count >= maxCatchFish)
                        {
                            for (var i = fishIdList.Count - 1; i >= maxCatchFish; i--)
                            {
                                fishIdList.RemoveAt(i);
                            }
                        }

                        BattleView.UserInDeskList[stationId].PushSkill("Skill_9_target");
                        if (BCConfig.Api.GameBattleData.SendSkillCatchFish != null)
                        {
                            BCConfig.Api.GameBattleData.SendSkillCatchFish(skillData.Id, bulletIdTemp, fishIdList);
                        }
                        else
                        {
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                        }
                    }, () =>
                    {
                        OnSkillCompleteAction(tempStationId);
                    });
                }
                else
                {
                    tmp.Init(bulletPosition, desPos, skillData);
                }
            });
        }

        /// <summary>
        /// Same projectile flow with the Skill_10 effects.
        /// </summary>
        private void VienThienDongSkill(bool isMine, int stationId, SkillItemData skillData, int bulletId, float angle, Vector3 desPos, Vector3 gunPos, Vector3 bulletPosition)
        {
            if (isMine)
            {
                var skill = BattleView.UserInDeskList[MyStationID].GetSkill("Skill_10_target");
                if (skill != null)
                    skill.transform.position = desPos;
            }

            CreateSkillGo("Skill_10_projectile", BattleView.BulletContent, skillBulletGo =>
            {
                BattleView.UserInDeskList[stationId].AddSkill(skillBulletGo.name, skillBulletGo);
                skillBulletGo.transform.localPosition = gunPos;
                skillBulletGo.SetActive(true);

                CreateSkillGo("Skill_10_fire", BattleView.UserInDeskList[stationId].Gun.GunObject.transform, skillfireGo =>
                {
                    BattleView.UserInDeskList[stationId].AddSkill(skillfireGo.name, skillfireGo);
                    Destroy(skillfireGo, 3f);
                });

                var tmp = skillBulletGo.GetComponent<IceBombSkillController>();
                if (isMine)
                {
                    BattleView.UserInDeskList[stationId].PushSkill("Skill_10_cast");
                    var tempStationId = stationId;
                    var bulletIdTemp = bulletId;
                    tmp.Init(bulletPosition, desPos, skillData, fishIdList =>
                    {
                        var maxCatchFish = skillData.MaxCatchFish;
                        if (fishIdList.Count >= maxCatchFish)
                        {
                            for (var i = fishIdList.Count - 1; i >= maxCatchFish; i--)
                            {
                                fishIdList.RemoveAt(i);
                            }
                        }

                        BattleView.UserInDeskList[stationId].PushSkill("Skill_10_target");
                        if (BCConfig.Api.GameBattleData.SendSkillCatchFish != null)
                        {
                            BCConfig.Api.GameBattleData.SendSkillCatchFish(skillData.Id, bulletIdTemp, fishIdList);
                        }
                        else
                        {
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                        }
                    }, () => // callback after execution
                    {
                        OnSkillCompleteAction(tempStationId);
                    });
                }
                else
                {
                    tmp.Init(bulletPosition, desPos, skillData);
                }
            });
        }

        /// <summary>
        /// Timeline from the cast: explosion created at 1 second, destroyed at 3 seconds, and the
        /// caster's state reset at about 2.5 seconds through SkillExplosionDelay.
        /// </summary>
        IEnumerator SkillExplosionStartEffect(int stationId, int skillId, int bulletId, string skillExplosionStr)
        {
            yield return new WaitForSeconds(1f);

            CreateSkillGo(skillExplosionStr, BattleView.BulletContent, skillBulletGo =>
            {
                skillBulletGo.SetActive(true);
                var tmp = skillBulletGo.GetComponent<GlobalSkillController>();
                // The explosion is aimed at the zero vector, so it covers a fixed point rather
                // than a target the player chose.
                var skilltargetPos = Vector3.zero;
                var skillIdTemp = skillId;
                var bulletIdTemp = bulletId;
                // Only the caster reports these hits.
                tmp.Init(skilltargetPos, fishIdList =>
                {
                    if (stationId != MyStationID) return;
                    // The catch cap is looked up again by skill id, because this coroutine
                    // receives only the id and not the skill data.
                    var maxCatchFish = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillIdTemp).MaxCatchFish;
                    if (fishIdList.Count >= maxCatchFish)
                    {
                        for (var i = fishIdList.Count - 1; i >= maxCatchFish; i--)
                        {
                            fishIdList.RemoveAt(i);
                        }
                    }

                    if (BCConfig.Api.GameBattleData.SendSkillCatchFish != null)
                    {
                        BCConfig.Api.GameBattleData.SendSkillCatchFish(skillIdTemp, bulletIdTemp, fishIdList);
                    }
                    else
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                    }
                });
                Destroy(skillBulletGo, 2f);
                // Only the caster's state is reset; other stations' explosions end on their own.
                StartCoroutine(SkillExplosionDelay(stationId, skillId));
            });
        }

        /// <summary>
        /// Ends the caster's pending cast 1.5 seconds after the explosion appears.
        /// </summary>
        IEnumerator SkillExplosionDelay(int stationId, int skillId)
        {
            yield return new WaitForSeconds(1.5f);
            if (stationId == MyStationID) OnSkillCompleteAction(stationId);
        }

        /// <summary>
        /// Ends a cast: always clears the pending flags and SkillId, then, if the station row
        /// exists, releases its skill effects and restores the UI and lock state.
        /// </summary>
        public void OnSkillCompleteAction(int stationID = 0)
        {
            // Without a view, nothing visual can be reset, so even the flags are left as they are.
            if (BattleView == null)
                return;
            IsCastSkill = false;
            IsReadyCastSkill = true;
            SkillId = 0;
            if (BattleView.UserInDeskList[stationID] == null)
                return;
            BattleView.UserInDeskList[stationID].PushAllSkills();
            BattleView.SkillGroupsView.SkillUnSelected(EnumIngameSkillType.GUN_SKILL, 1);
            // The gun change button reenabled here is always the local player's.
            BattleView.UserInDeskList[MyStationID].ChangeGunButton.interactable = true;
            BattleView.BackGround.BackgroundFadeAway(false);

            if (BCBattleController.Api != null)
            {
                BattleView.LockFishState(false, false);
                // A lock whose cooldown is still running picks up again after the skill.
                if (BattleView.CheckLockFishCoolDown() > 0f)
                {
                    BattleView.LockFishContinue();
                }
            }

            // SkillId is already 0 here, so the station's gun goes back to showing no skill.
            BattleView.UserUpdateGunSkill(stationID, SkillId);
        }

        #endregion active skill

        #region item has effect type

        /// <summary>
        /// Slow effect: the cast effect on the station's gun goes back to the pool after
        /// AffectDuration; the caster also gets the screen fader, shared cooldowns and an entry in
        /// GunSkillEffectDict.
        /// </summary>
        private void EffectSkill_Stun_Start(int skillId, int stationId, bool isMine, Action onCompleteAction = null)
        {
            var skillData = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillId);
            CreateSkillGo("Skill_Stun_cast", BattleView.UserInDeskList[stationId].Gun.transform, skillcast =>
            {
                StartCoroutine(BCObjectPool.Api.DelayPushSkill(skillData.AffectDuration, "Skill_Stun_cast", skillcast));
            });

            if (isMine)
            {
                CreateSkillGo("Skill_Stun_fader", BattleView.EffectContent, skillcast =>
                {
                    StartCoroutine(BCObjectPool.Api.DelayPushSkill(skillData.AffectDuration, "Skill_Stun_fader", skillcast));
                });
                SetCoolDownEffectAllSkills(skillData.AffectDuration);
                GunSkillEffectDict.Add(skillId, skillData.EffectType);
            }
            // Runs for every station, but removing a key that was never added just returns false,
            // so other stations' casts leave the dictionary unchanged.
            StartCoroutine(EffectSkill_Stun_End(skillId, skillData.AffectDuration));
        }

        /// <summary>
        /// Removes the effect entry once the effect's duration has passed.
        /// </summary>
        IEnumerator EffectSkill_Stun_End(int skillId, float duration)
        {
            yield return new WaitForSeconds(duration);
            GunSkillEffectDict.Remove(skillId);
        }

        /// <summary>
        /// Freeze effect: the fader controller gets a copy of the fish table taken now, so fish
        /// that appear later are not in it.
        /// </summary>
        private void EffectSkill_Ice_Start(int skillId, int stationID, bool isMine, Action onCompleteAction = null)
        {
            var duration = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillId).AffectDuration;
            _iceSkillEffectManager = new Dictionary<int, BCFish>(BCBattleController.Api.FishManager);
            // Only the caster's effect buttons go into cooldown; the freeze itself plays for
            // everyone.
            if (isMine)
            {
                SetCoolDownEffectAllSkills(duration);
            }

            CreateSkillGo("Skill_Ice_fader", BattleView.EffectContent, faderGo =>
            {
                var tmp = faderGo.GetComponent<IceEffectSkillController>();
                tmp.InitEffect(_iceSkillEffectManager, skillId, duration, onCompleteAction);
            });
        }

        /// <summary>
        /// Speed effect, reached only for the caster: cooldowns start and the skill's EffectValue
        /// is added as a bullet speed source until EffectSkill_Speed_End removes it.
        /// </summary>
        private void EffectSkill_Speed_Start(int skillId, int stationID, bool isMine)
        {
            var duration = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillId).AffectDuration;
            SetCoolDownEffectAllSkills(duration);
            // set speed item skill effect
            BCConfig.Api.AddGunBulletSpeed(EnumGunSpeedSource.SKILL_SPEED, BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillId).EffectValue);

            CreateSkillGo("Skill_Speed_cast", BattleView.UserInDeskList[MyStationID].Gun.transform, skillcast =>
            {
                StartCoroutine(BCObjectPool.Api.DelayPushSkill(duration, "Skill_Speed_cast", skillcast));
            });

            if (isMine)
            {
                CreateSkillGo("Skill_Speed_fader", BattleView.EffectContent, faderGo =>
                {
                    StartCoroutine(BCObjectPool.Api.DelayPushSkill(duration, "Skill_Speed_fader", faderGo));
                });
            }
            StartCoroutine(EffectSkill_Speed_End(skillId, duration));
        }

        /// <summary>
        /// Removes the skill speed source after the duration, using the same enum key it was added
        /// under.
        /// </summary>
        IEnumerator EffectSkill_Speed_End(int skillId, float duration)
        {
            yield return new WaitForSeconds(duration);

            // remove speed item skill effect
            BCConfig.Api.RemoveGunBulletSpeed(EnumGunSpeedSource.SKILL_SPEED);
        }

        /// <summary>
        /// Lock effect work is all done by the view.
        /// </summary>
        private void EffectSkill_LockFish_Start()
        {
            BattleView.OnLockFishStart();
        }

        #endregion

        /// <summary>
        /// Starts the same cooldown on the slow, freeze and speed buttons; the lock slot 104 is
        /// left alone, and each callback resets that effect's timer to 0 so ActiveEffectSkill will
        /// allow it again.
        /// </summary>
        private void SetCoolDownEffectAllSkills(float duration)
        {
            BattleView.SkillGroupsView.SetCoolDownSkill(EnumIngameSkillType.EFFECT_SKILL, 101, duration, () => SlowSkillEffectTimeLeft = 0f);
            BattleView.SkillGroupsView.SetCoolDownSkill(EnumIngameSkillType.EFFECT_SKILL, 102, duration, () => IceSkillEffectTimeLeft = 0f);
            BattleView.SkillGroupsView.SetCoolDownSkill(EnumIngameSkillType.EFFECT_SKILL, 103, duration, () => SpeedSkillEffectTimeLeft = 0f);
        }

        /// <summary>
        /// Plays the local cast effects before aiming: a name banner removed after 3 seconds, a
        /// cast effect on the gun, a target marker for projectile skills and the hint for that
        /// skill type.
        /// </summary>
        private void InstanceSkillNotifyFx(int skillId)
        {
            switch (skillId)
            {
                case 1001://thanh quang diet
                    CreateSkillGo("Skill_1_name", BattleView.EffectContent, skillnameGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillnameGo.name, skillnameGo);
                        Destroy(skillnameGo, 3f);
                    });

                    CreateSkillGo("Skill_1_cast", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillCastGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillCastGo.name, skillCastGo);
                    });
                    ActiveSkillHint(EnumSkillHint.LASER);
                    break;

                case 1://"Bắn băng giá":
                    // The marker sits at the gun's local x and half the screen height; for example
                    // a gun x of 120 on a 1080 pixel screen gives (120, 540). The marker is a
                    // child of the gun object, so this position is relative to it.
                    var skilltargetPos = new Vector3(BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform.localPosition.x, Screen.height / 2f);
                    CreateSkillGo("Skill_2_name", BattleView.EffectContent, skillnameGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillnameGo.name, skillnameGo);
                        Destroy(skillnameGo, 3f);
                    });

                    CreateSkillGo("Skill_2_cast", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillCastGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillCastGo.name, skillCastGo);
                    });

                    CreateSkillGo("Skill_2_target", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillTargetGo =>
                    {
                        skillTargetGo.transform.localPosition = skilltargetPos;
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillTargetGo.name, skillTargetGo);
                    });
                    ActiveSkillHint(EnumSkillHint.EXPLOSION);
                    break;

                case 2://Pháo đại tinh quang
                    // skilltargetPos is declared in the case above and shared by every section of
                    // the switch, so later cases only assign it.
                    skilltargetPos = new Vector3(BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform.localPosition.x, Screen.height / 2f);
                    CreateSkillGo("Skill_3_name", BattleView.EffectContent, skillnameGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillnameGo.name, skillnameGo);
                        Destroy(skillnameGo, 3f);
                    });

                    CreateSkillGo("Skill_3_cast", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillCastGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillCastGo.name, skillCastGo);
                    });

                    CreateSkillGo("Skill_3_target", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillTargetGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillTargetGo.name, skillTargetGo);
                        skillTargetGo.transform.localPosition = skilltargetPos;
                    });
                    ActiveSkillHint(EnumSkillHint.EXPLOSION);
                    break;

                case 3://Tử cực quang
                    CreateSkillGo("Skill_4_name", BattleView.EffectContent, skillnameGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillnameGo.name, skillnameGo);
                        Destroy(skillnameGo, 3f);
                    });

                    CreateSkillGo("Skill_4_cast", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillCastGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillCastGo.name, skillCastGo);
                    });
                    ActiveSkillHint(EnumSkillHint.LASER);
                    break;

                case 4://Pháo hac diện động
                    skilltargetPos = new Vector3(BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform.localPosition.x, Screen.height / 2f);
                    CreateSkillGo("Skill_5_name", BattleView.EffectContent, skillnameGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillnameGo.name, skillnameGo);
                        Destroy(skillnameGo, 3f);
                    });

                    CreateSkillGo("Skill_5_cast", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillCastGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillCastGo.name, skillCastGo);
                    });

                    CreateSkillGo("Skill_5_target", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillTargetGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillTargetGo.name, skillTargetGo);
                        skillTargetGo.transform.localPosition = skilltargetPos;
                    });
                    ActiveSkillHint(EnumSkillHint.EXPLOSION);
                    break;

                case 5://Pháo hoàng thái cực
                    skilltargetPos = new Vector3(BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform.localPosition.x, Screen.height / 2f);
                    CreateSkillGo("Skill_6_name", BattleView.EffectContent, skillnameGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillnameGo.name, skillnameGo);
                        Destroy(skillnameGo, 3f);
                    });

                    CreateSkillGo("Skill_6_cast", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillCastGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillCastGo.name, skillCastGo);
                    });

                    CreateSkillGo("Skill_6_target", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillTargetGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillTargetGo.name, skillTargetGo);
                        skillTargetGo.transform.localPosition = skilltargetPos;
                    });
                    ActiveSkillHint(EnumSkillHint.EXPLOSION);
                    break;

                case 6://Đại thạch tinh quang
                    CreateSkillGo("Skill_7_name", BattleView.EffectContent, skillnameGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillnameGo.name, skillnameGo);
                        Destroy(skillnameGo, 3f);
                    });

                    // The global skills place their cast effect on the gun itself, matching where
                    // their muzzle effects go.
                    CreateSkillGo("Skill_7_cast", BattleView.UserInDeskList[MyStationID].Gun.transform, skillCastGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillCastGo.name, skillCastGo);
                    });
                    ActiveSkillHint(global::EnumSkillHint.GLOBAL_EXPLOSION);
                    break;

                case 7://Xích xoa động
                    CreateSkillGo("Skill_8_name", BattleView.EffectContent, skillnameGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillnameGo.name, skillnameGo);
                        Destroy(skillnameGo, 3f);
                    });

                    CreateSkillGo("Skill_8_cast", BattleView.UserInDeskList[MyStationID].Gun.transform, skillCastGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillCastGo.name, skillCastGo);
                    });
                    ActiveSkillHint(EnumSkillHint.GLOBAL_EXPLOSION);
                    break;

                case 8://Pháo băng lục đích
                    skilltargetPos = new Vector3(BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform.localPosition.x, Screen.height / 2f);
                    CreateSkillGo("Skill_9_name", BattleView.EffectContent, skillnameGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillnameGo.name, skillnameGo);
                        Destroy(skillnameGo, 3f);
                    });

                    CreateSkillGo("Skill_9_cast", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillCastGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillCastGo.name, skillCastGo);
                    });

                    CreateSkillGo("Skill_9_target", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillTargetGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillTargetGo.name, skillTargetGo);
                        skillTargetGo.transform.localPosition = skilltargetPos;
                    });
                    ActiveSkillHint(EnumSkillHint.EXPLOSION);
                    break;

                case 9://Pháo viên thiên động
                    skilltargetPos = new Vector3(BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform.localPosition.x, Screen.height / 2f);
                    CreateSkillGo("Skill_10_name", BattleView.EffectContent, skillnameGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillnameGo.name, skillnameGo);
                        Destroy(skillnameGo, 3f);
                    });

                    CreateSkillGo("Skill_10_cast", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillCastGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillCastGo.name, skillCastGo);
                    });

                    CreateSkillGo("Skill_10_target", BattleView.UserInDeskList[MyStationID].Gun.GunObject.transform, skillTargetGo =>
                    {
                        BattleView.UserInDeskList[MyStationID].AddSkill(skillTargetGo.name, skillTargetGo);
                        skillTargetGo.transform.localPosition = skilltargetPos;
                    });
                    ActiveSkillHint(EnumSkillHint.EXPLOSION);
                    break;
            }
        }

        /// <summary>
        /// Shows a floating count change on the effect skill slot with this shop id.
        /// </summary>
        public void EffectItemCardQuantityFloatingText(int shopId, int quantity)
        {
            var parentTransform = BattleView.SkillGroupsView.ItemSkillGroups[EnumIngameSkillType.EFFECT_SKILL][shopId].transform;
            CreateSkillFloatText(quantity, parentTransform);
        }

        /// <summary>
        /// Create the skill float text.
        /// </summary>
        public void CreateSkillFloatText(int addQuantity, Transform parent)
        {
            // A zero change shows nothing; positive values float up and negative ones float down.
            if (addQuantity != 0)
            {
                // The text is created inactive so it is set up before it becomes visible, and it
                // is destroyed 2 seconds later.
                CreateSkillGo("SkillFloatingText", parent, textEffect =>
                {
                    textEffect.transform.localPosition = Vector3.zero;

                    var textTmp = textEffect.GetComponent<SkillFloatingTextController>();

                    if (addQuantity > 0)
                    {
                        //text up minus
                        textTmp.InitText(true, addQuantity);
                    }
                    else if (addQuantity < 0)
                    {
                        //text down minus
                        textTmp.InitText(false, addQuantity);
                    }

                    textEffect.SetActive(true);
                    Destroy(textEffect, 2f);
                }, false);
            }
        }

        /// <summary>
        /// Gets a pooled effect by name and resets it under the parent: name set so AddSkill keys
        /// match the prefab, scale copied from the parent, rotation and local position zeroed, then
        /// the callback can override them.
        /// </summary>
        private void CreateSkillGo(string skillName, Transform parent, Action<GameObject> onCompleteAction, bool isActive = true)
        {
            var onCompleteActionTemp = onCompleteAction;
            var isActiveTemp = isActive;
            var parentTemp = parent;
            BCObjectPool.Api.GetSkillAsync(skillName, skillCastGo =>
            {
                skillCastGo.name = skillName;
                skillCastGo.transform.SetParent(parentTemp, false);
                skillCastGo.transform.localScale = parent.localScale;
                skillCastGo.transform.localEulerAngles = Vector3.zero;
                skillCastGo.transform.localPosition = Vector3.zero;
                skillCastGo.SetActive(isActiveTemp);
                if (onCompleteActionTemp != null)
                {
                    onCompleteActionTemp(skillCastGo);
                }
            });
        }

        /// <summary>
        /// Explains a card shortage: a hidden shop item only shows a "not enough" message, any
        /// other item opens a buy popup sized to the missing count.
        /// </summary>
        public void ShowQuickBuySkillCardView(EnumSkillType skilltype, int skillId, int skillCardNeed)
        {
            var itemData = BCCache.Api.DataConfig.FindShopSkillItemBaseOnShopID(skillId);

            if (itemData != null)
            {
                if (itemData.IsHidden)
                {
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_MESSAGE_NOT_ENOUGH_ITEM", new string[] { LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + itemData.LocId) }));
                    return;
                }
                // The popup gets the missing count, the cards one use needs and the configured
                // purchase cap.
                BCViewHelper.Api.PopupNotify.Show("BuyItemView", go =>
                {
                    var buyItem = go.GetComponent<BCBuyItemView>();
                    if (buyItem != null)
                    {
                        buyItem.SetSkillData(itemData, skillCardNeed, BCCache.Api.DataConfig.SkillInfos[skillId].NumberItemRequire, BCConfig.Api.M_MaxSkillCardPurchase, LanguageManager.api.GetKey("ID_GUI_BUY_ITEM_UPPER"));
                        buyItem.OnClickOKAction = (quantity) =>
                        {
                            // After a purchase the slot counts are refreshed from the inventory,
                            // even when the response carries an error that is shown first.
                            BCGameService.Api.BuyShopItem(itemData.Id, quantity, response =>
                            {
                                var errorCode = Utils.Get<int>(response, "ec");
                                var shopId = Utils.Get<int>(response, "shop_id");
                                var skillData = BCCache.Api.DataConfig.SkillInfos[shopId];
                                if (errorCode > 0)
                                {
                                    string errorString = Utils.Get<string>(response, "es");
                                    BCViewHelper.Api.ShowMessageBox(errorString);
                                }
                                switch (skilltype)
                                {
                                    case EnumSkillType.GunSkill:
                                        // Shows whole uses, not raw cards: 7 cards at 3 per use
                                        // shows 2; a missing item counts as 0 cards.
                                        SetCurrentItemCardQuantity((BCModel.Api.Player.Inventory.GetItem(EnumItemType.SkillItem, shopId)?.Quantity ?? 0) / skillData.NumberItemRequire);
                                        break;

                                    case EnumSkillType.EffectSkill:
                                        // Adding 0 just redraws the effect slot from the current
                                        // inventory.
                                        AddEffectItemCardQuantity(itemData.ShopId, 0);
                                        break;
                                }
                            });
                        };
                    }
                }, true, null, true, true, false);
            }
        }

        /// <summary>
        /// Returns how many more cards are needed: 0 with enough cards, the difference when short
        /// (require 3, hold 1, returns 2) and the full requirement with no item.
        /// </summary>
        public int CheckSkillCardNeed(int skillId, int itemCardRequirement)
        {
            var item = BCModel.Api.Player.Inventory.GetItem(EnumItemType.SkillItem, skillId);
            if (item != null)   //have item
            {
                if (item.Quantity >= itemCardRequirement)
                {
                    return 0;
                }
                else
                {
                    return itemCardRequirement - item.Quantity;
                }
            }
            return itemCardRequirement;
        }

        /// <summary>
        /// Updates the gun skill slot only when the shop id is the skill of the gun now held.
        /// </summary>
        public void SetItemCardQuantity(int shopId, int quantity)
        {
            if (BattleView.UserInDeskList[MyStationID].CurrentGunKindInfo.SkillID == shopId)
            {
                BattleView.SetSkillQuantity(EnumIngameSkillType.GUN_SKILL, 1, quantity, 0);
            }
        }

        /// <summary>
        /// Sets the gun skill slot count without checking which gun is held.
        /// </summary>
        public void SetCurrentItemCardQuantity(int quantity)
        {
            BattleView.SetSkillQuantity(EnumIngameSkillType.GUN_SKILL, 1, quantity, 0);
        }

        /// <summary>
        /// Shows whole uses for an effect skill: with 7 cards, addQuantity 0 and 3 per use, the
        /// slot shows 2 (integer division).
        /// </summary>
        private void AddEffectItemCardQuantity(int shopId, int addQuantity)
        {
            var item = BCModel.Api.Player.Inventory.GetItem(EnumItemType.SkillItem, shopId);
            // The per-use card count comes from the inventory's skill list entry with this shop
            // id.
            var skillData = BCModel.Api.Player.Inventory.ListSkill.Find(x => x.ShopId == shopId);
            if (item != null)
            {
                var itemNumber = item.Quantity + addQuantity;
                itemNumber = itemNumber / skillData.NumberItemRequire;

                // Only the four effect slots 101 to 104 are updated; other shop ids are ignored.
                switch (shopId)
                {
                    case 101:  //"Giảm tốc độ":
                        BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 101, itemNumber, shopId);
                        break;

                    case 102:
                        BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 102, itemNumber, shopId);
                        break;

                    case 103:
                        BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 103, itemNumber, shopId);
                        break;

                    case 104:
                        BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 104, itemNumber, shopId);
                        break;
                }
            }
        }

        /// <summary>
        /// Unlike the effect version, this shows the raw card count plus addQuantity without
        /// dividing by cards per use.
        /// </summary>
        private void AddItemCardQuantity(int shopId, int addQuantity)
        {
            var item = BCModel.Api.Player.Inventory.GetItem(EnumItemType.SkillItem, shopId);
            if (item != null)
            {
                var itemNumber = item.Quantity;
                itemNumber += addQuantity;
                BattleView.SetSkillQuantity(EnumIngameSkillType.GUN_SKILL, 1, itemNumber, 0);
            }
        }

        #endregion skill action

        /// <summary>
        ///     ACTIVE DEMO 
        /// </summary>
        #region ACTIVE DEMO

        public void ActiveDemoSkill()
        {
            // Demo cast: seat 0 is always used, and the demo controller must report it is ready.
            if (IsReadyCastSkill && SkillId < 1 && DemoBattleController.Api.IsReadyDemo)
            {
                BattleView.SkillGroupsView.SkillSelected(EnumIngameSkillType.GUN_SKILL, 1);
                SkillId = BattleView.UserInDeskList[0].CurrentGunKindInfo.SkillID;
                DemoSkillAppear(SkillId);
                // The gun change button is disabled during the demo cast and reenabled by
                // OnSkillCompleteAction.
                if (BattleView.UserInDeskList[0].ChangeGunButton != null)
                {
                    BattleView.UserInDeskList[0].ChangeGunButton.interactable = false;
                }
                BattleView.BackGround.BackgroundFadeAway(true);
            }
        }

        /// <summary>
        /// Demo version of SkillAppear: opens the ready gate and plays the cast effects without
        /// updating the gun or the lock state.
        /// </summary>
        private void DemoSkillAppear(int SkillID)
        {
            IsReadyCastSkill = true;
            InstanceSkillNotifyFx(SkillID);
        }

        /// <summary>
        /// Builds a response with the same keys the server sends and dispatches it at once, so the
        /// demo runs the full FireSkill path with no network.
        /// </summary>
        public void SendDemoFireSkill(float angle, float posX, float posY)
        {
            Dictionary<string, object> dataResponse = new Dictionary<string, object>()
            {
                {"StationID", 0},
                {"Angle", angle},
                {"PosX", posX},
                {"PosY", posY},
                {"GunID", BattleView.UserInDeskList[0].CurrentGunGroupID},
                {"SkillID", SkillId},
            };
            IsCastSkill = true;
            FireDemoSkillResponse(dataResponse);
        }

        /// <summary>
        /// Unlike FireSkillResponse, no error check, station mapping or angle conversion is done,
        /// since the data was built locally for seat 0.
        /// </summary>
        private void FireDemoSkillResponse(Dictionary<string, object> dataResponse)
        {
            var stationId = Utils.Get<int>(dataResponse, "StationID");
            var angle = Utils.Get<float>(dataResponse, "Angle");
            var posX = Utils.Get<float>(dataResponse, "PosX");
            var posY = Utils.Get<float>(dataResponse, "PosY");
            int gunID = Utils.Get<int>(dataResponse, "GunID");
            int skillId = Utils.Get<int>(dataResponse, "SkillID");
            FireSkill(stationId, skillId, new Vector3(posX, posY), angle, gunID);
        }
        #endregion
    }
}
