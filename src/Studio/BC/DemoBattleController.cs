using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Studio.BC
{
    /// <summary>
    /// Runs the demo battle beside the battle controller on the battle view. Api is the enabled
    /// instance, null when the view is off. In the DEMO state BCFishPath hands it the demo's paths
    /// and fish; they go with the view.
    /// </summary>
    public class DemoBattleController : MonoBehaviour
    {
        public static DemoBattleController Api;

        public bool IsReadyDemo;

        private readonly Dictionary<int, BCFish> _fishManager = new Dictionary<int, BCFish>();
        private readonly List<BCFishPath> _pathManager = new List<BCFishPath>();

        void OnEnable()
        {
            Api = this;
            if (BCConfig.Api.DemoGameState())
            {
                ShowDemo();
            }
        }

        /// <summary>
        /// The demo shows: our desk (station 0) with the player and the default gun, whose skill
        /// is the skill bar's only button; resource updates come to the demo; the demo is ready.
        /// </summary>
        void ShowDemo()
        {
            var view = GetComponent<BCBattleView>();
            var player = BCModel.Api.Player.InfoBase;
            view.InitBattle();
            view.ResetBattleBoard();
            view.UserCome(new UserInDeskInfo { UserId = player.PlayerId, Nickname = player.Nick, Gold = player.Gold, Gem = player.Gem, AvatarID = player.Avatar, ActiveGun = BCCache.Api.DataConfig.Skins.GetGunBaseDefault().ID, ActiveWing = player.Active_Wing });
            SkillController.Api.SetUp(0, view);
            BCGameController.Api.OnUpdateDemoResources = UpdateDemoResources;
            IsReadyDemo = true;
        }

        /// <summary>
        /// UPDATE_USER_RESOURCE during the demo: our desk shows the new gold.
        /// </summary>
        void UpdateDemoResources(Dictionary<string, object> data)
        {
            if (data.ContainsKey("Gold"))
            {
                GetComponent<BCBattleView>().UserUpdateGold(0, Utils.Get<long>(data, "Gold"));
            }
        }

        /// <summary>
        /// A tap while the demo skill is armed fires it there, through SendDemoFireSkill (the
        /// battle's own fire is not the demo's).
        /// </summary>
        void Update()
        {
            var skill = SkillController.Api;
            if (!IsReadyDemo || skill.SkillId < 1 || skill.IsCastSkill || !Input.GetMouseButtonDown(0) || EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            var target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var diffVec = (target - skill.BattleView.GetGunPositon(0)).normalized;
            skill.SendDemoFireSkill(Mathf.Atan2(diffVec.y, diffVec.x) * 180f / Mathf.PI, target.x, target.y);
        }

        void OnDisable()
        {
            Api = null;
            IsReadyDemo = false;
            BCGameController.Api.OnUpdateDemoResources = null;
            foreach (var path in _pathManager)
            {
                if (path != null)
                {
                    path.Destroy();
                }
            }
            foreach (var fish in _fishManager.Values)
            {
                if (fish != null)
                {
                    fish.Destroy();
                }
            }
            _pathManager.Clear();
            _fishManager.Clear();
        }

        public void AddFish(BCFish bcFish)
        {
            if (bcFish != null && !_fishManager.ContainsKey(bcFish.FishId))
            {
                _fishManager.Add(bcFish.FishId, bcFish);
            }
        }

        public void AddPathFish(BCFishPath bcPath)
        {
            if (!_pathManager.Contains(bcPath))
            {
                _pathManager.Add(bcPath);
            }
        }

        public void RemovePathFish(BCFishPath bcPath)
        {
            _pathManager.Remove(bcPath);
        }
    }
}
