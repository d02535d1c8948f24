/*
 * Runs one fish-shooting table: socket commands enter through OnServerResponse and go to handlers
 * that seat players, spawn fish paths, replay other players' shots and turn catch results into
 * gold, level and effect updates. Input flows the other way: Update aims at the mouse or a locked
 * fish, builds a fan of angles and calls UserFire, whose bullet hits feed AddCatchFish until the
 * SendCatchFishList loop sends them. OnEnable creates the shared fish, bullet, path and seat
 * collections and ClearAll empties them. LoginBattle(dictionary) must run before handlers that
 * read MySelfInfo, whose StationId is a view seat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Studio.Socket;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Studio.BC
{
	/// <summary>
	/// MonoBehaviour that must share its GameObject with a BCBattleView, since OnEnable fetches the
	/// view with GetComponent and almost every handler draws through it.
	/// </summary>
	public class BCBattleController : MonoBehaviour, ISServerResponse
	{
		/// <summary>
		/// Static handle other scripts use to reach the running battle. OnEnable sets it, and
		/// BattleDisconnect and a successful USER_QUIT_BATTLE set it back to null, which the wheel
		/// delivery callback checks before touching the view.
		/// </summary>
		public static BCBattleController Api;

		// Public Variables
		public bool IsAutoFire;
		/// <summary>
		/// Invoked after ROOM_INFO has seated the players and hidden the loading screen, and at the
		/// end of ChallengeRoomInfo.
		/// </summary>
		public Action OnInitCompleted;
		/// <summary>
		/// Set by QuitBattle and run when USER_QUIT_BATTLE reports ec 0; a second QuitBattle before
		/// the reply replaces the earlier callback.
		/// </summary>
		public Action OnQuitComplete;
		public BCBattleView BattleView;
		/// <summary>
		/// Live fish keyed by FishId. AddFish keeps the first fish for an id, while RemoveFish,
		/// ClearFishResponse and ClearAll take fish out; most lookups also test the entry against
		/// null before using it.
		/// </summary>
		public Dictionary<int, BCFish> FishManager;
		/// <summary>
		/// Catches from our own bullets wait here, grouped per gun, until SendCatchFishList flushes
		/// them. The list is cleared when the request goes out, so catches made while a request is
		/// in flight wait for the next batch.
		/// </summary>
		public List<Dictionary<string, object>> ListCatchedFishBaseOnGunID;

		// Private Variables
		private List<BCFishPath> _pathManager;
		/// <summary>
		/// Bullets in flight from every seat; CatchFishResponse walks it to drop a dead lock target
		/// from each bullet, and ClearAll destroys all of them.
		/// </summary>
		private List<BCBullet> _bulletManager;
		/// <summary>
		/// Filled only when our server seat is 2 or 3, giving 0↔2 and 1↔3; while it is empty
		/// GetStationView returns the server seat unchanged.
		/// </summary>
		private Dictionary<int, int> _stationViewManager; // Map StationReal and StationScreen
		/// <summary>
		/// 1 for view seats 0 and 1, -1 for 2 and 3; GetAngleView returns this sign and bullet
		/// angles are multiplied by it.
		/// </summary>
		private Dictionary<int, float> _stationAngleViewManger; // Map StationView and angle offset when flip
		/// <summary>
		/// Time.realtimeSinceStartup of the last own shot, lock or login; Update fires again only
		/// once M_BulletDelay has passed since it.
		/// </summary>
		private float _timeLastShot;
		/// <summary>
		/// Seconds since the last own medal_2, medal_3 or own boss medal; Update adds every frame's
		/// delta and InstanceFishFx sets it to 0 when it plays one of those.
		/// </summary>
		private float _medalEffectTime;
		/// <summary>
		/// Size of the medal last counted against M_MedalEffectTime; InstanceFishFx resets it
		/// before comparing once that time has passed.
		/// </summary>
		private int _medalEffectID;
		/// <summary>
		/// Id of the locked fish, 0 for none; while that fish is alive Update aims at it instead of
		/// the mouse.
		/// </summary>
		public int LockFishId;
		/// <summary>
		/// Bosses currently on the table: SPAWN_BOSS adds one and removing a boss path takes one
		/// away; the background music restarts when it falls to 0.
		/// </summary>
		private int _bossCount;
		/// <summary>
		/// Keeps the idle quit from being requested again every frame after AFKKickTimer first
		/// passes the threshold.
		/// </summary>
		private bool _isKicked;
		/// <summary>
		/// Source of own bullet ids, raised once per bullet in UserFire; OnEnable does not reset
		/// it, so ids keep growing across battles on the same component.
		/// </summary>
		private int _bulletIDCounter;
		private OtherUserInfoView _otherUserInfoViewGo;

		//Auto Focus
		public bool IsCheckLockFish;
		/// <summary>
		/// Seconds counted up in Update; OnEnable sets it to 0, and when it reaches
		/// AFKKickThreshHold Update quits the battle with an idle message.
		/// </summary>
		public float AFKKickTimer;

		/// <summary>
		/// Get all user info of myself.
		/// </summary>
		public UserInfo MySelfInfo;

		/// <summary>
		/// The not-enough-money confirm box; ShowNotEnoughMoneyBox opens a box only while this is
		/// null.
		/// </summary>
		private BCConfirmBox _confirmNoMoney;
		/// <summary>
		/// Cap on own bullets, copied from BCConfig in OnEnable and compared with the child count
		/// of MyselfBulletContent before each normal shot.
		/// </summary>
		private int _maxBulletOnScreen;
		/// <summary>
		/// True when our server seat is 2 or 3; fish path start heights are then mirrored within
		/// 800 and paths are rotated 180 degrees about x.
		/// </summary>
		private bool _hasFlipView;

		#region application callbacks

		/// <summary>
		/// Sets the battle up each time the component is enabled: instance, timers and flags first,
		/// then fresh collections, resource preloading, the catch flush loop and, in normal battle
		/// state, the socket login. Handlers can arrive once login starts, so everything they touch
		/// is created earlier in this method.
		/// </summary>
		void OnEnable()
		{
			// Must come before the StartLoadResource call further down, which is made through this
			// static field.
			Api = this;

			AFKKickTimer = 0;
			_isKicked = false;
			LockFishId = 0;
			IsAutoFire = false;
			IsCheckLockFish = false;
			_bossCount = 0;
			_timeLastShot = 0f;
			_medalEffectTime = 0f;

			PlaySoundBackground();

			// New collections replace any left from an earlier enable, so fish, bullets and seat
			// maps of a previous battle are dropped; LoginBattle(dictionary) relies on the seat
			// maps being empty because it adds keys with Add.
			_pathManager = new List<BCFishPath>();
			FishManager = new Dictionary<int, BCFish>();
			_bulletManager = new List<BCBullet>();
			_stationViewManager = new Dictionary<int, int>();
			_stationAngleViewManger = new Dictionary<int, float>();

			// The view must be on this GameObject; it is used straight after with no null check.
			BattleView = GetComponent<BCBattleView>();
			if (BattleView.BackGround != null)
			{
				BattleView.BackGround.BackgroundFadeAway(false);
			}

			// Init List Catch Fish
			if (ListCatchedFishBaseOnGunID == null) ListCatchedFishBaseOnGunID = new List<Dictionary<string, object>>();
			else ListCatchedFishBaseOnGunID.Clear();

			// Start Load Resource and Send Catch Fish
			BCBattleController.Api.StartLoadResource();
			// Starts the catch flush loop; each pass waits M_Delay_Send_CatchFish and then starts
			// the next pass itself.
			StartCoroutine(SendCatchFishList());
			_maxBulletOnScreen = BCConfig.Api.MaxBulletOnScreen;

			// A single shot makes Update build one angle, the aim angle itself, until the multiple
			// is changed.
			BCConfig.Api.CurrentMultipleShot = 1;
			SkillController.Api.IsReadyChangeMultiShot = true;

			// Routes resource updates from the game controller into UpdateUserResourceResponse;
			// OnDisable removes the hook.
			BCGameController.Api.OnUpdateBattleResources = UpdateUserResourceResponse;

			// Only the normal battle state opens the battle socket here; in other game states no
			// login happens in this method.
			if (BCConfig.Api.GameState == GAME_STATE.BATTLE)
			{
				// Paired with ExtendServerLeft(1), which OnDisable and BattleDisconnect call when
				// the game state is still BATTLE.
				BCGameService.Api.ExtendServerJoined(1);
				LoginBattle();
			}

			// LobbyState shows BATTLE while this component is enabled, except in demo state;
			// OnDisable and BattleDisconnect switch it back.
			if (BCConfig.Api.LobbyState == GAME_STATE.LOBBY && !BCConfig.Api.DemoGameState())
			{
				BCConfig.Api.LobbyState = GAME_STATE.BATTLE;
			}
		}

		/// <summary>
		/// Undoes OnEnable: releases the resource hook, restores lobby state, forces GameState to
		/// LOBBY in every mode, then ClearAll disconnects the client and destroys fish, bullets and
		/// paths.
		/// </summary>
		void OnDisable()
		{
			if (BCConfig.Api.GameState == GAME_STATE.BATTLE)
			{
				BCGameService.Api.ExtendServerLeft(1);
			}

			BCGameController.Api.OnUpdateBattleResources = null;

			if (BCConfig.Api.LobbyState == GAME_STATE.BATTLE && !BCConfig.Api.DemoGameState())
			{
				BCConfig.Api.LobbyState = GAME_STATE.LOBBY;
			}

			BCConfig.Api.GameState = GAME_STATE.LOBBY;
			StopCoroutine(SendCatchFishList());
			ClearAll();
			SkillController.Api.OnSkillCompleteAction(0);
		}

		/// <summary>
		/// Per-frame flow: lock handling runs first and may use up the click, then the idle check,
		/// then firing. Firing needs the skill controller ready, the pointer off the UI, the button
		/// held or auto-fire on, the bullet delay passed and a battle game state.
		/// </summary>
		private void Update()
		{
			// Counts up every frame, including frames where the lock handling returns early.
			_medalEffectTime += Time.deltaTime;

			var isPointer = CheckPointer();
			// False means the click chose or dropped a lock target; the rest of the frame, idle
			// timer and firing included, is skipped so that click does not also shoot.
			if (!LockFish(isPointer))
			{
				return; // If is processing Lock Fish
			}

			// The quit is requested once; the idle message appears only when the quit reply runs
			// OnQuitComplete.
			if (AFKKickTimer >= BCConfig.Api.AFKKickThreshHold && !_isKicked)
			{
				_isKicked = true;
				QuitBattle(
					() =>
					{
						BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_SYSTEM_IDLE_TIMEOUT"));
					});
			}
			else
			{
				AFKKickTimer += Time.deltaTime;
			}

			var bulletDelay = BCConfig.Api.M_BulletDelay;
			// Only shoot if cast skill completed
			if (SkillController.Api.IsReadyCastSkill && !isPointer)
			{
				// Holding, pressing or auto-fire each count; with auto-fire on, shots follow the
				// bullet delay with no input at all.
				if ((Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || IsAutoFire))
				{
					// Real time is used, so the fire rate does not change with Time.timeScale.
					if (Time.realtimeSinceStartup - _timeLastShot >= bulletDelay && BCConfig.Api.AllBattleGameState())
					{
						// Outside demo state each shot also sets the settings panel state and
						// hides the leaderboard.
						if (!BCConfig.Api.DemoGameState())
						{
							BattleView.SetSettingPanelState(true);
							BattleView.RightScene_LeaderBoard.HideLeaderBoard();
						}

						// Stamped before the later checks, so a shot then blocked by the bullet
						// cap, the gold checks or the gun range still waits a full delay.
						_timeLastShot = Time.realtimeSinceStartup;

						// Shooting closes our task button and any open extra skill menus.
						BattleView.UserInDeskList[MySelfInfo.StationId].OnHideTaskButtonClick();
						BattleView.SkillGroupsView.HideAllExtraSkills();
						BattleView.MultipleShotGroupsView.HideAllExtraSkills();

						// Get Target Position
						Vector3 targetPosition;
						// Local copy so a dead lock target falls back to the mouse for this shot
						// only; LockFish clears the field itself.
						int lockFishId = LockFishId;
						if (lockFishId > 0 && FishManager.ContainsKey(lockFishId) && FishManager[lockFishId] != null)
						{
							targetPosition = FishManager[lockFishId].transform.position;
						}
						else
						{
							lockFishId = 0; // Case: Lock fish was dead
							// The mouse is taken into world space; only the ratio of y to x of the
							// difference below decides the angle.
							targetPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						}
						// Calculate Angle
						var gunPos = BattleView.GetGunPositon(MySelfInfo.StationId);

						var diffVec = (targetPosition - gunPos).normalized;
						// Degrees counter-clockwise from the +x axis, in (-180, 180]; a target
						// straight above the gun gives 90.
						var angle = Mathf.Atan2(diffVec.y, diffVec.x) * 180f / Mathf.PI;

						// Check Position In Screen
						if (!BattleView.UserInDeskList[MySelfInfo.StationId].IsShowTaskButton)
						{
							// A chosen skill that has not been cast yet takes this shot instead of
							// bullets.
							if (SkillController.Api.SkillId > 0 && !SkillController.Api.IsCastSkill)
							{
								SkillController.Api.SendFireSkill(angle, targetPosition.x, targetPosition.y);
							}
							else if (BattleView.MyselfBulletContent.childCount < _maxBulletOnScreen)
							{
								// Shoot
								var listAngle = new List<float>();
								// Builds CurrentMultipleShot angles spread evenly around the aim.
								// temp starts at n * 0.5 and runs n rounds in steps of 1, is
								// rounded half up into index, and each angle is aim + (index - n)
								// * MaxMultipleShotAngle / (n + 1). With n = 3 the indexes 2, 3, 4
								// give aim - M/4, aim and aim + M/4; with n = 1 the only angle is
								// the aim.
								for (var temp = BCConfig.Api.CurrentMultipleShot * 0.5f; temp < BCConfig.Api.CurrentMultipleShot * 1.5f; temp++)
								{
									var floor = (int) temp;
									var ceil = temp - floor;
									int index;
									if (ceil >= 0.5f)
									{
										//Take ceil
										floor += 1;
										index = floor;
									}
									else
									{
										//Take floor
										index = floor;
									}

									// For an even count the centre index n moves to n + 1, so no
									// bullet flies straight at the aim. With n = 2 the indexes 1,
									// 2 become 1, 3, giving aim - M/3 and aim + M/3.
									if ((BCConfig.Api.CurrentMultipleShot % 2 == 0) && index >= BCConfig.Api.CurrentMultipleShot)
									{
										index++;
									}

									var offset = BCConfig.Api.MaxMultipleShotAngle / (BCConfig.Api.CurrentMultipleShot + 1);

									var curAngle = (index - BCConfig.Api.CurrentMultipleShot) * offset + angle;
									listAngle.Add(curAngle);
								}

								// UserFire still checks gold and the gun's range before anything
								// is spawned.
								UserFire(listAngle, lockFishId);
							}
						}
					}
				}
			}
		}

		#endregion

		#region checks

		/// <summary>
		/// Starts async loads of the bullet and net prefabs and passes 20 to each pool's init when
		/// they arrive; InstanceFire and OnHitFishEffectAction take their objects from these pools.
		/// </summary>
		public void StartLoadResource()
		{
			// Bullet
			BCCache.Api.GetBulletPrefabAsync("bul_1",
				(prefab) =>
				{
					BCObjectPool.Api.InitBullet(prefab, 20);
				});

			BCCache.Api.GetNetPrefabAsync("web_1",
				(prefab) =>
				{
					BCObjectPool.Api.InitNet(prefab, 20);
				});
		}

		/// <summary>
		/// True while the mouse, or the first touch on touch devices, is over a UI element, so taps
		/// on buttons neither fire nor change the lock.
		/// </summary>
		private bool CheckPointer()
		{
			if (Input.touchSupported && Input.touchCount > 0)
			{
				return EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId);
			}

			return EventSystem.current.IsPointerOverGameObject();
		}

		#endregion

		#region Lock Fish

		/// <summary>
		/// Turning the search on keeps any current target; turning it off also drops the target.
		/// </summary>
		public void CheckLockFish(bool isCheck)
		{
			IsCheckLockFish = isCheck;
			if (isCheck == false)
			{
				LockFishId = 0;
			}
		}

		/// <summary>
		/// Lock The Fish and follow player.
		/// </summary>
		/// <returns><c>true</c>, if fish was locked, <c>false</c> otherwise.</returns>
		private bool LockFish(bool isPointer)
		{
			// May be seek a new fish or maintain old fish
			if (IsCheckLockFish || (LockFishId > 0))
			{
				// Only a click outside the UI, made while seeking or already locked, can change
				// the target.
				if (Input.GetMouseButtonDown(0) && !isPointer)
				{
					// Casts from the battle camera, at most M_WaterDeep deep and against the Fish
					// layer only.
					var fingerTouch = BCViewHelper.Api.BattleCamera.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;

					int layer_mask = 1 << LayerMask.NameToLayer("Fish");
					if (Physics.Raycast(fingerTouch, out hit, BCConfig.Api.M_WaterDeep, layer_mask))
					{
						var bcFish = hit.collider.gameObject.GetComponent<BCFish>();
						// The hit collider also needs the Fish tag and a BCFish component to
						// become the target.
						if ((hit.collider.gameObject.tag == "Fish") && (bcFish != null))
						{
							// A new target stops the search and turns auto-fire on; resetting the
							// shot time delays the first automatic shot by one bullet delay.
							LockFishId = bcFish.FishId;
							IsCheckLockFish = false;
							BattleView.LockFishState();

							IsAutoFire = true;
							_timeLastShot = Time.realtimeSinceStartup;
							SkillController.Api.DisableSkillHintType(EnumSkillHint.LOCK_FISH);
						}

						// Any hit on the Fish layer uses up the click, even one that is not a
						// valid target.
						return false;
					}

					// Clicking empty water while locked drops the target, goes back to seeking and
					// uses up the click.
					if (LockFishId > 0)
					{
						IsCheckLockFish = true;
						LockFishId = 0;
						RefreshLockFish();
						return false;
					}

					// Seeking with no target and no hit: the click falls through and fires
					// normally.
					return true;
				}
			}

			// Every frame the target is kept only while it exists, any corner of it is on screen
			// and its angle from the gun passes CheckMaxRangeGun; the lock line is then redrawn
			// from the bullet start point to the fish.
			if (LockFishId > 0)
			{
				// If the Fish is still on screen
				if (FishManager.ContainsKey(LockFishId) && FishManager[LockFishId] != null && CheckOverlapFish(FishManager[LockFishId].GetRect()))
				{
					var fish = FishManager[LockFishId];
					var fishPos = fish.transform.position;
					var gunPos = BattleView.GetGunPositon(MySelfInfo.StationId);

					var diffVec = (fishPos - gunPos).normalized;
					var angle = Mathf.Atan2(diffVec.y, diffVec.x) * 180f / Mathf.PI;

					var bulletPos = BattleView.GetBulletPosition(MySelfInfo.StationId);
					if (CheckMaxRangeGun(angle, MySelfInfo.StationId))
					{
						BattleView.UpdateLockFish(new Vector2(bulletPos.x, bulletPos.y), new Vector2(fishPos.x, fishPos.y), angle);
						return true;
					}
				}

				//The fish is dead or out of screen
				IsCheckLockFish = true;
				// Losing the target puts the controller back into seeking, and the true returned
				// below lets this frame fire at the mouse.
				LockFishId = 0;
				CheckLockFish(IsCheckLockFish);
				BattleView.UpdateUnLockFish();
				BattleView.LockFishState();
			}

			return true;
		}

		/// <summary>
		/// True when any point of fishRect lies strictly inside a rectangle the size of GetMainSize
		/// centred on the origin; an empty list gives false. With a size of 1280 by 720, (600, 300)
		/// is inside and (640, 0) is not.
		/// </summary>
		public bool CheckOverlapFish(List<Vector2> fishRect)
		{
			var battleSize = BCViewHelper.Api.GetMainSize();
			foreach (var point in fishRect)
			{
				if (point.x > -battleSize.x / 2 && point.x < battleSize.x / 2 && point.y > -battleSize.y / 2 && point.y < battleSize.y / 2)
				{
					return true;
				}
			}

			return false;
		}

		#endregion

		#region Socket Server Response
		/// <summary>
		/// Dispatches each socket command to its handler; commands not listed fall through and are
		/// ignored.
		/// </summary>
		public void OnServerResponse(string cmd, Dictionary<string, object> dataResponse, Action<Dictionary<string, object>> onComplete)
		{
			switch (cmd)
			{
				// Sets up the battle data and view, changes the secret keys from this reply and
				// asks for QUICK_PLAY.
				case "GET_USER_INFO":
					BCConfig.Api.GameBattleData.SetUpBattleData();
					BattleView.InitBattle();
					BCBattleService.Api.ChangeSecretKeys(dataResponse);
					BCBattleService.Api.SendRequest("QUICK_PLAY");
					break;

				// Clears the board, then LoginBattle(dictionary) creates MySelfInfo and the seat
				// maps that later handlers depend on, and finally signals ready.
				case "LOGIN_BATTLE":
					BattleView.ResetBattleBoard();

					LoginBattle(dataResponse);
					BCBattleService.Api.SendBroadcastReady((data) =>
					{
						DebugX.Log("Ready Broadcast: " + data.DeepTrace());
					});

					break;

				// Seats everyone already at the table, sets up room quests and the world boss
				// timer, resets the three timed skill effects, and only then completes init and
				// hides the loading screen.
				case "ROOM_INFO":
					RoomInfo(dataResponse);
					var questData = Utils.Get<Dictionary<string, object>>(dataResponse, "quest_data");
					RoomQuestInit(questData);

					var nTSP = Utils.Get<float>(dataResponse, "nTSP");
					var nextBossKind = Utils.Get<int>(dataResponse, "NextBossKind");
					// A NextBossKind of 0 or less means no next boss, so the world boss panel is
					// left alone.
					if (nextBossKind > 0)
					{
						var fishWiki = BCCache.Api.DataConfig.FishWiki[nextBossKind];
						BattleView.WorldBoss.WorldBossInit(nTSP, nextBossKind, fishWiki.MultipleMin, fishWiki.MultipleMax);
					}

					BattleView.OnPreloadComplete();

					// ResetEffectSkills receives the times in the order slow, ice, speed; all
					// three are 0 here.
					var listEffect = new List<float>();
					SkillController.Api.IceSkillEffectTimeLeft = 0;
					SkillController.Api.SlowSkillEffectTimeLeft = 0;
					SkillController.Api.SpeedSkillEffectTimeLeft = 0;

					listEffect.Add(SkillController.Api.SlowSkillEffectTimeLeft);
					listEffect.Add(SkillController.Api.IceSkillEffectTimeLeft);
					listEffect.Add(SkillController.Api.SpeedSkillEffectTimeLeft);
					BattleView.ResetEffectSkills(listEffect);

					if (OnInitCompleted != null) OnInitCompleted();

					BCViewHelper.Api.HideLoading();
					break;

				case "USER_JOIN":
					UserJoinResponse(dataResponse);
					break;

				case "USER_LEFT":
					UserLeftResponse(dataResponse);
					break;

				case "SPAWN_FISH":
					SpawnFishResponse(dataResponse);
					break;

				case "SPAWN_PARADE_FISH":
					StartCoroutine(SpawnParadeRealTimeResponse(dataResponse));
					break;

				case "CLEAR_FISH":
					StartCoroutine(ClearFishResponse());
					break;

				case "SPAWN_BOSS":
					// Counted before the spawn coroutine starts, so RemovePathFish sees every boss
					// that reaches the table.
					_bossCount++;
					StartCoroutine(SpawnBossFishResponse(dataResponse));
					break;

				// In normal battles catch results arrive here; challenge, tournament and PK
				// replies reach CatchFishResponse through the callbacks in SendCatchFishList.
				case "USER_CATCH_FISH":
					CatchFishResponse(dataResponse);
					break;

				case "C_BD":
					BossDieResponse(dataResponse);
					break;

				case "USER_FIRE":
					UserFireResponse(dataResponse);
					break;

				case "USER_FIRE_SKILL":
					SkillController.Api.FireSkillResponse(dataResponse);
					break;

				case "USE_SKILL_CATCH_FISH":
					SkillCatchFishResponse(dataResponse);
					break;

				case "UPDATE_USER_RESOURCE":
					UpdateUserResourceResponse(dataResponse);
					break;

				case "ROOM_QUEST":
					RoomQuestUpdate(dataResponse);
					break;

				case "BATTLE_USER_QUEST":
					UserQuestInit(dataResponse);
					break;

				case "LUCKY_MATCH_SPIN":
					LuckyQuestSpin(dataResponse);
					break;

				case "LEVEL_UP_REWARD":
					var stationId = Utils.Get<int>(dataResponse, "StationID");
					var stationIdView = GetStationView(stationId);
					// Only our own seat gets rewards shown; MySelfInfo.Level is raised to the
					// highest Level in the list, and each suite_common_id is collected in list
					// order.
					if (MySelfInfo.StationId == stationIdView)
					{
						var listRewardLevelUp = new List<int>();
						var reward = Utils.Get<List<object>>(dataResponse, "reward");
						foreach (var item in reward)
						{
							var itemDic = (Dictionary<string, object>) item;
							var level = Utils.Get<int>(itemDic, "Level");
							if (level > MySelfInfo.Level)
							{
								MySelfInfo.Level = level;
							}

							listRewardLevelUp.Add(Utils.Get<int>(itemDic, "suite_common_id"));
						}

						BattleView.UserLevelUpAddItem(listRewardLevelUp);
					}

					break;

				case "USER_CHAT":
					ShowChatBox(dataResponse);
					break;

				case "SEND_GIFT_EFFECT":
					SendGiftEffect(dataResponse);
					break;

				// Accepted and ignored.
				case "ACTIVE_ENERGY_SKILL":
					break;

				case "USER_CATCH_SPECIAL_FISH":
					CatchSpecialFishResponse(dataResponse);
					break;

				case "USER_QUIT_BATTLE":
					var ec = Utils.Get<int>(dataResponse, "ec");
					var es = Utils.Get<string>(dataResponse, "es");
					// ec 0 closes the battle canvas, clears Api and then runs the callback stored
					// by QuitBattle; any other ec shows the text for es and keeps the battle open.
					if (ec == 0)
					{
						BCViewHelper.Api.BattleCanvasGo.SetActive(false);
						BCViewHelper.Api.ShowBattle(false);
						Api = null;
						if (OnQuitComplete != null) OnQuitComplete();
					}
					else
					{
						BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(es));
					}
					break;

				case "UPDATE_OTHER_USER_RESOURCE":
					var ecOther = Utils.Get<int>(dataResponse, "ec");
					var esOther = Utils.Get<string>(dataResponse, "es");
					// Only a success carrying gem updates a seat, found by UserID; any other
					// reply, a success without gem included, shows the text for es.
					if (ecOther == 0 && dataResponse.ContainsKey("gem"))
					{
						var uid = Utils.Get<int>(dataResponse, "UserID");
						var gem = Utils.Get<long>(dataResponse, "gem");

						var otherUserDesk = BattleView.UserInDeskList.Find(x => x.UserInfo != null && x.UserInfo.UserId == uid);
						if (otherUserDesk != null)
						{
							otherUserDesk.UpdateGem(gem);
						}
					}
					else
					{
						BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(esOther));
					}
					break;

				case "CHANGE_WING":
					ChangeWingResponse(dataResponse);
					break;

				case "BOSS_REWARD":
					BossRewardResponse(dataResponse);
					break;

				case "JACKPOT_BOSS_REWARD":
					JackPotResponse(dataResponse);
					break;

				case "JACKPOT_PRICE_UPDATE":
					UpdateJackpotPrice(dataResponse);
					break;

				case "BROADCAST_MSG":
					var broadcastEc = Utils.Get<int>(dataResponse, "ec");
					// Error replies and review mode show no broadcast; returning here leaves both
					// the switch and the method.
					if (broadcastEc != 0) return;
					if (BCConfig.Api.IsReview) return;

					var param = Utils.Get<List<object>>(dataResponse, "param");
					var key = Utils.Get<string>(dataResponse, "desc");
					var desc = LanguageManager.api.GetKey(key, param);

					var broadCastMessage = new Dictionary<string, object>
					{
						{"Interval", 0},
						{"Priority", 1},
						{"Msg", desc},
						{"UrlLink", string.Empty}
					};

					BCViewHelper.Api.ShowBroadcast(new BroadcastInfo().Parse(broadCastMessage));
					break;

				case "BATTLE_NOTIFY":
					var notiEc = Utils.Get<int>(dataResponse, "ec");
					if (notiEc == 0)
					{
						// Only KickUser is acted on. Either button of its box quits the battle
						// first when in a battle state and logs out once that quit completes;
						// otherwise it logs out at once.
						var type = (EnumBattleNotify) Utils.Get<int>(dataResponse, "type");
						var message = Utils.Get<string>(dataResponse, "message");
						switch (type)
						{
							case EnumBattleNotify.KickUser:
								BCViewHelper.Api.ShowConfirmBox(LanguageManager.api.GetKey(message), () =>
								{
									if (BCConfig.Api.AllBattleGameState())
									{
										BCConfig.Api.GameBattleData.QuitBattle(() => { BCGameController.Api.Logout(); });
									}
									else
									{
										BCGameController.Api.Logout();
									}
								}, () =>
								{
									if (BCConfig.Api.AllBattleGameState())
									{
										BCConfig.Api.GameBattleData.QuitBattle(() => { BCGameController.Api.Logout(); });
									}
									else
									{
										BCGameController.Api.Logout();
									}
								});
								break;
						}
					}

					break;

				case "NOTIFY_USER_FINISH_QUEST":
					// The seat marked is our own from MySelfInfo, not one taken from the message.
					BattleView.UserInDeskList[MySelfInfo.StationId].ShowNotify(true);
					break;
				case "ITEM_EXP_VALUE_NOTIFY":
					ItemExpValueNotify(dataResponse);
					break;
			}
		}

		/// <summary>
		/// Makes the same state changes as OnDisable but without ClearAll, then hides the battle
		/// and clears Api; in this class it runs on a server disconnect and when our own seat is
		/// reported as left.
		/// </summary>
		public void BattleDisconnect()
		{
			if (BCConfig.Api.GameState == GAME_STATE.BATTLE)
			{
				BCGameService.Api.ExtendServerLeft(1);
			}

			if (BCConfig.Api.LobbyState == GAME_STATE.BATTLE && !BCConfig.Api.DemoGameState())
			{
				BCConfig.Api.LobbyState = GAME_STATE.LOBBY;
			}

			BCConfig.Api.GameState = GAME_STATE.LOBBY;
			BCViewHelper.Api.ShowBattle(false);
			Api = null;
		}

		/// <summary>
		/// The reply arrives as USER_QUIT_BATTLE, which runs onComplete only on success.
		/// </summary>
		public void QuitBattle(Action onComplete = null)
		{
			BCBattleService.Api.SendRequest("USER_QUIT_BATTLE");
			OnQuitComplete = onComplete;
		}

		/// <summary>
		/// Logs the command; LOGIN and REGISTER replies need no action here.
		/// </summary>
		private void OnWebResponse(string cmd, Dictionary<string, object> data)
		{
			DebugX.Log("OnWebResponse:" + cmd);

			switch (cmd)
			{
				case "LOGIN":
					break;

				case "REGISTER":
					break;
			}
		}

		/// <summary>
		/// Hides the loading screen and shows the localized text of the reply's message key.
		/// </summary>
		private void OnWebserviceError(string cmd, Dictionary<string, object> data)
		{
			BCViewHelper.Api.HideLoading();
			var message = Utils.Get<string>(data, "message");
			message = LanguageManager.api.GetKey(message);

			BCViewHelper.Api.ShowMessageBox(message);
		}

		internal void OnServerDisconnect(string type, string reason)
		{
			// The message key is built from the upper-cased reason, then the battle state is torn
			// down as on any disconnect.
			BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CONNECTION_" + reason.ToUpper()));
			BattleDisconnect();
		}

		#endregion

		#region Public method
		/// <summary>
		/// Reads and writes MySelfInfo directly, so LoginBattle(dictionary) must have run.
		/// </summary>
		public int MyselfLevel { get { return MySelfInfo.Level; } set { MySelfInfo.Level = value; } }

		public long MyselfGem()
		{
			return MySelfInfo.Gem;
		}

		public void ShowUserInfo()
		{
			BCViewHelper.Api.Popup.Show("UserInfoFullView", (go) =>
			{
				var infoView = go.GetComponent<BCUserInfoFullView>();
				if (infoView != null)
				{
					infoView.OpenFeature(EnumFeature.UserInfo);
				}
			});
		}

		public void ShowOtherUserInfo(int stationID, int userID)
		{
			BCGameService.Api.GetOtherUserInfo((dataResponse) =>
			{
				BCViewHelper.Api.Popup.Show("OtherUserInfo", (go) =>
				{
					_otherUserInfoViewGo = go.GetComponent<OtherUserInfoView>();
					_otherUserInfoViewGo.InitUserInfo(userID, BattleView.UserInDeskList[stationID].UserInfo, dataResponse);
				},
				true,
				null,
				true,
				true,
				false);
			}, userID);
		}

		/// <summary>
		/// Maps a server seat to the seat it is drawn at. With our server seat 2: server 0 gives 2,
		/// 1 gives 3, 2 gives 0 and 3 gives 1. With our seat 0 or 1 the map is empty and the seat
		/// comes back as is.
		/// </summary>
		public int GetStationView(int stationReal)
		{
			if (!_stationViewManager.ContainsKey(stationReal)) return stationReal;
			return _stationViewManager[stationReal];
		}

		/// <summary>
		/// Returns 1 for any seat not in the map, so angles are unchanged before login fills it.
		/// </summary>
		public float GetAngleView(int stationView)
		{
			if (!_stationAngleViewManger.ContainsKey(stationView)) return 1f;
			return _stationAngleViewManger[stationView];
		}

		public bool HasFlipView()
		{
			return _hasFlipView;
		}

		#endregion

		#region Login Battle
		/// <summary>
		/// Shows loading and hands the battle service the four callbacks; later socket commands
		/// enter through OnServerResponse and disconnects through OnServerDisconnect.
		/// </summary>
		public void LoginBattle()
		{
			BCViewHelper.Api.ShowLoading();
			BCBattleService.Api.Init(OnServerResponse, OnServerDisconnect, OnWebResponse, OnWebserviceError);
		}

		/// <summary>
		/// Parses our own user twice, once for the seat view and once as MySelfInfo, then turns
		/// both seats into view seats. It can run only once per enable: the seat maps are filled
		/// with Add, which throws on a key already present.
		/// </summary>
		public void LoginBattle(Dictionary<string, object> dataResponse)
		{
			// Store My Data
			var userInDeskInfo = new UserInDeskInfo().Parse(dataResponse);
			MySelfInfo = new UserInfo().Parse(dataResponse);

			// Seats 2 and 3 are swapped with 0 and 1, so our own view seat is always 0 or 1;
			// server seat 3 becomes view seat 1.
			if (MySelfInfo.StationId == 2 || MySelfInfo.StationId == 3)
			{
				_hasFlipView = true;
				// Flip StationView
				_stationViewManager.Add(0, 2);
				_stationViewManager.Add(1, 3);
				_stationViewManager.Add(2, 0);
				_stationViewManager.Add(3, 1);
			}
			else
			{
				_hasFlipView = false;
			}

			// Filled whether or not the view is flipped, so view seats 2 and 3 always carry sign
			// -1.
			_stationAngleViewManger.Add(0, 1);
			_stationAngleViewManger.Add(1, 1);
			_stationAngleViewManger.Add(2, -1);
			_stationAngleViewManger.Add(3, -1);

			userInDeskInfo.StationId = GetStationView(userInDeskInfo.StationId);
			BattleView.MySelf(userInDeskInfo);
			// From here on MySelfInfo.StationId is a view seat, and handlers compare it with seats
			// passed through GetStationView.
			MySelfInfo.StationId = GetStationView(MySelfInfo.StationId);

			// Update User Skill Info
			SkillController.Api.UpdateUserSkillEnergy(MySelfInfo.UserSkillPercent);
			BattleView.SetActiveEnergySkill(MySelfInfo.StationId, false);
			// Starts the bullet delay at login, so the first shot waits one full delay.
			_timeLastShot = Time.realtimeSinceStartup;
			BattleView.SkillGroupsView.SetAllItemCardQuantities();
		}

		/// <summary>
		/// Only shop ids 101 to 104 update an effect skill count, each under its own id; other ids
		/// are ignored.
		/// </summary>
		public void SetEffectItemCardQuantity(int shopId, int quantity)
		{
			switch (shopId)
			{
				case 101:
					BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 101, quantity, shopId);
					break;

				case 102:
					BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 102, quantity, shopId);
					break;

				case 103:
					BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 103, quantity, shopId);
					break;

				case 104:
					BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 104, quantity, shopId);
					break;
			}
		}

		/// <summary>
		/// Passed to the view; the comment notes it is for challenge mode only.
		/// </summary>
		public void ChangeBattlePoint(long battlePoint)
		{
			// Only On Challenge
			BattleView.ChangeChallengeBattlePoint(battlePoint);
		}

		public void ChangeTournamentClassText(String str)
		{
			// Only On Challenge
			BattleView.ChangeTournamentClassText(str);
		}

		public void UserJoinResponse(Dictionary<string, object> dataResponse)
		{
			var UserInDesk = new UserInDeskInfo().Parse(dataResponse);
			// Converted before the view sees it, so the newcomer is drawn at its view seat.
			UserInDesk.StationId = GetStationView(UserInDesk.StationId);
			// Optional; when present it updates the challenge player count before the player is
			// seated.
			if (dataResponse.ContainsKey("total_player"))
			{
				var totalPlayer = Utils.Get<int>(dataResponse, "total_player");
				// Only on Challenge
				BattleView.ChangeChallengeTotalPlayer(totalPlayer);
			}

			BattleView.UserCome(UserInDesk);
		}

		/// <summary>
		/// Removes the player at the view seat; if that seat is our own, the whole battle is torn
		/// down through BattleDisconnect.
		/// </summary>
		public void UserLeftResponse(Dictionary<string, object> dataResponse)
		{
			var stationID = Utils.Get<int>(dataResponse, "StationID");
			var stationIDView = GetStationView(stationID);
			if (dataResponse.ContainsKey("total_player"))
			{
				var totalPlayer = Utils.Get<int>(dataResponse, "total_player");
				// Only on Challenge
				BattleView.ChangeChallengeTotalPlayer(totalPlayer);
			}

			BattleView.UserLeft(stationIDView);

			if (stationIDView == MySelfInfo.StationId)
			{
				BattleDisconnect();
			}
		}

		/// <summary>
		/// Picks one balance from the reply: bullet_left overrides battle_gold, which overrides
		/// Gold, and -1 means none was sent. Example: Gold 500 with bullet_left 30 shows 30. The
		/// text changes only when the value differs from MySelfInfo.Gold.
		/// </summary>
		public void UpdateUserResourceResponse(Dictionary<string, object> dataResponse)
		{
			var newGold = -1L;
			if (dataResponse.ContainsKey("Gold"))
			{
				newGold = Utils.Get<long>(dataResponse, "Gold");
			}

			if (dataResponse.ContainsKey("battle_gold"))
			{
				newGold = Utils.Get<long>(dataResponse, "battle_gold");
			}

			if (dataResponse.ContainsKey("bullet_left"))
			{
				newGold = Utils.Get<long>(dataResponse, "bullet_left");
			}

			if ((newGold >=0) && (newGold != MySelfInfo.Gold))
			{
				MySelfInfo.Gold = newGold;
				BattleView.UserInDeskList[MySelfInfo.StationId].GoldText.text = Utils.ToMoneyFormat(newGold);
			}

			if (dataResponse.ContainsKey("battle_point"))
			{
				var battlePoint = Utils.Get<long>(dataResponse, "battle_point");
				// Negative points show as 0; battle_point and pk_point go to the same view method,
				// so pk_point is what shows when both are sent.
				battlePoint = battlePoint > 0 ? battlePoint : 0;
				// Only on Challenge
				BattleView.ChangeChallengeBattlePoint(battlePoint);
			}

			if (dataResponse.ContainsKey("pk_point"))
			{
				var pkPoint = Utils.Get<long>(dataResponse, "pk_point");
				pkPoint = pkPoint > 0 ? pkPoint : 0;
				// Only on Challenge
				BattleView.ChangeChallengeBattlePoint(pkPoint);
			}

			// Gem is clamped at 0 and the text changes only when the stored value differs.
			if (dataResponse.ContainsKey("gem"))
			{
				var gem = Utils.Get<long>(dataResponse, "gem");
				gem = gem > 0 ? gem : 0;
				if (gem != MySelfInfo.Gem)
				{
					MySelfInfo.Gem = gem;
					BattleView.UserInDeskList[MySelfInfo.StationId].GemText.text = Utils.ToMoneyFormat(gem);
				}
			}
		}

		/// <summary>
		/// UserInfoInDesk must be present; each entry is cast to a dictionary and its seat
		/// converted before the view seats it.
		/// </summary>
		public void RoomInfo(Dictionary<string, object> dataResponse)
		{
			// Get UserInDesk
			List<object> listUser = Utils.Get<List<object>>(dataResponse, "UserInfoInDesk");
			var count = listUser.Count;
			if (count > 0)
			{
				foreach (Dictionary<string, object> item in listUser)
				{
					var itemDto = new UserInDeskInfo().Parse(item); 
					itemDto.StationId = GetStationView(itemDto.StationId);
					BattleView.UserCome(itemDto);
				}
			}
		}

		/// <summary>
		/// Challenge and tournament form of RoomInfo: every field is optional, and it also sets the
		/// rank and time left before signalling that preload and init are complete.
		/// </summary>
		public void ChallengeRoomInfo(Dictionary<string, object> dataResponse)
		{
			// Get UserInDesk
			if (dataResponse.ContainsKey("UserInfoInDesk"))
			{
				List<object> listUser = Utils.Get<List<object>>(dataResponse, "UserInfoInDesk");
				if (listUser != null && listUser.Count > 0)
				{
					foreach (Dictionary<string, object> item in listUser)
					{
						var itemDto = new UserInDeskInfo().Parse(item);
						itemDto.StationId = GetStationView(itemDto.StationId);
						BattleView.UserCome(itemDto);
					}
				}
			}

			if (dataResponse.ContainsKey("total_player"))
			{
				var totalPlayer = Utils.Get<int>(dataResponse, "total_player");
				BattleView.ChangeChallengeTotalPlayer(totalPlayer);
			}

			//Only on Tournament Mode
			if (dataResponse.ContainsKey("rank"))
			{
				var rank = Utils.Get<int>(dataResponse, "rank");
				BattleView.ChangeChallengeRank(rank);
			}

			if (dataResponse.ContainsKey("timeLeft"))
			{
				var timeLeft = Utils.Get<long>(dataResponse, "timeLeft");
				BattleView.InitChallengeTimeLeft(timeLeft);
			}

			BattleView.OnPreloadComplete();
			if (OnInitCompleted != null) OnInitCompleted();
		}

		#endregion

		#region Logic Battle
		/// <summary>
		/// Disconnects the battle client, destroys every tracked bullet, path and fish, then clears
		/// six view containers so objects not tracked here go as well. The collections, boss count
		/// and lock are reset afterwards, so a later spawn starts from empty.
		/// </summary>
		private void ClearAll()
		{
			BCBattleClient.Api.Disconnect();
			foreach (var item in _bulletManager)
			{
				if (item != null)
				{
					item.Destroy();
				}
			}

			foreach (var item in _pathManager)
			{
				if (item != null)
				{
					item.Destroy();
				}
			}

			foreach (var item in FishManager.Values)
			{
				if (item != null)
				{
					item.Destroy();
				}
			}

			Utils.ClearAllChild(BattleView.BulletContent);
			Utils.ClearAllChild(BattleView.MyselfBulletContent);
			Utils.ClearAllChild(BattleView.EffectContent);
			Utils.ClearAllChild(BattleView.NetContent);
			Utils.ClearAllChild(BattleView.FishContent);
			Utils.ClearAllChild(BattleView.TopPriorityContent);

			BattleView.LockFishState(false, false);
			BattleView.UpdateUnLockFish();

			_bulletManager.Clear();
			FishManager.Clear();
			_pathManager.Clear();

			_bossCount = 0;
			LockFishId = 0;

			// The skill controller is cleared only while its instance still exists.
			if (SkillController.Api != null)
			{
				SkillController.Api.ClearAll();
			}
		}

		public void RoomQuestInit(Dictionary<string, object> questData)
		{
			BattleView.RoomQuest.RoomQuestInit(questData);
		}

		public void RoomQuestUpdate(Dictionary<string, object> questData)
		{
			BattleView.RoomQuest.RoomQuestUpdate(questData);
		}

		public void UserQuestInit(Dictionary<string, object> userQuestData)
		{
			BattleView.UserQuest.UserQuestInit(userQuestData);
		}

		/// <summary>
		/// Ignored while no user quest is open.
		/// </summary>
		public void LuckyQuestSpin(Dictionary<string, object> rewardData)
		{
			if (BattleView.UserQuest.UserQuest != null)
			{
				BattleView.UserQuest.UserQuest.CardButtonClickResponse(rewardData);
			}
		}

		/// <summary>
		/// Spawns the fish one after another: the i-th fish, counting from 0, waits i times
		/// separation seconds. With separation 0.5 and three fish they appear at 0, 0.5 and 1.0 s.
		/// One latency from time_server is used for the whole batch.
		/// </summary>
		public void SpawnFishResponse(Dictionary<string, object> dataResponse)
		{
			var listFish = Utils.Get<List<object>>(dataResponse, "ListFish");
			var timeServer = Utils.Get<long>(dataResponse, "time_server");
			var latency = (int) BCModel.Api.GetLatency(timeServer);

			var separationTime = Utils.Get<float>(dataResponse, "separation");

			var separationDelay = 0f;
			foreach (Dictionary<string, object> item in listFish)
			{
				StartCoroutine(SpawnFishSeparation(separationDelay, item, latency));
				separationDelay += separationTime;
			}
		}

		/// <summary>
		/// After the stagger wait, BirthTime is set to the batch latency before the path is built.
		/// </summary>
		private IEnumerator SpawnFishSeparation(float separationTime, Dictionary<string, object> fishObject, int latency)
		{
			yield return new WaitForSeconds(separationTime);

			var fishInfo = new FishInfo().Parse(fishObject);
			fishInfo.BirthTime = latency;
			InstanceFish(fishInfo);
		}

		/// <summary>
		/// BirthTime grows by the latency. Below 3 a three-second warning effect plays, and the
		/// parade waits 3 - BirthTime seconds: BirthTime 1 waits 2 s, while BirthTime 4 plays no
		/// warning and starts at once.
		/// </summary>
		public IEnumerator SpawnParadeRealTimeResponse(Dictionary<string, object> dataResponse)
		{
			var spawnParadeRealTimeInfo = new ParadeFishRealTimeInfo().Parse(dataResponse);
			var timeServer = Utils.Get<long>(dataResponse, "time_server");
			var latency = (int) BCModel.Api.GetLatency(timeServer);
			spawnParadeRealTimeInfo.BirthTime += latency;

			if (spawnParadeRealTimeInfo.BirthTime < 3)
			{
				BCObjectPool.Api.GetEffectAsync("CaTranFX",
					(effect) =>
					{
						effect.transform.SetParent(BattleView.EffectContent.transform);
						effect.SetActive(true);
						Destroy(effect, 3);
					});
			}

			var delayWait = 3 - spawnParadeRealTimeInfo.BirthTime > 0 ? 3 - spawnParadeRealTimeInfo.BirthTime : 0;
			yield return new WaitForSeconds(delayWait);

			var hasFlipView = HasFlipView();
			var kind = spawnParadeRealTimeInfo.PathKind.ToString();
			var pathChild = BCConfig.Api.M_FishPathData.GetFishPathFromKind(kind);
			var pos = BCConfig.Api.M_FishPathData.GetPathStartPos(kind);
			// A start left of 0 gives -1 for a left path and 1 otherwise, a start at or right of 0
			// the reverse; -1 turns the path 180 degrees about y.
			var pathDirection = pos.x < 0 ? (pathChild.IsLeft ? -1 : 1) : (pathChild.IsLeft ? 1 : -1);

			// The flipped view mirrors y within 800, so a start height of 300 becomes 500.
			pos.y = hasFlipView ? (800f - pos.y) : pos.y;
			var scale = BCConfig.Api.M_FishPathData.GetPathScale(kind);
			var angle = Vector3.zero;
			angle.y = pathDirection == -1 ? 180 : 0;
			angle.x = hasFlipView ? 180 : 0;

			// Copies captured by the pool callback, which may run after this coroutine has moved
			// on.
			var scaleTemp = scale;
			var posTemp = pos;
			var spawnParadeRealTimeInfoTemp = spawnParadeRealTimeInfo;
			var pathChildTemp = pathChild;
			var hasFlipViewTemp = hasFlipView;
			BCObjectPool.Api.GetPathAsync(kind,
				(pathGo) =>
				{
					// The battle can close while the path loads; the path is then destroyed
					// instead of parented.
					if (BattleView.FishContent == null)
					{
						Destroy(pathGo);
						return;
					}

					pathGo.transform.SetParent(BattleView.FishContent, false);
					pathGo.transform.localScale = scaleTemp;
					pathGo.transform.localPosition = posTemp;
					pathGo.transform.localRotation = Quaternion.Euler(angle);
					pathGo.SetActive(true);
					pathGo.GetComponent<BCFishPath>().InitParadeFish(kind, spawnParadeRealTimeInfoTemp, pathChildTemp, hasFlipViewTemp, BattleView.IsFlipFish);
				});
		}

		private IEnumerator SpawnBossFishResponse(Dictionary<string, object> dataResponse)
		{
			var bossFishInfo = new BossFishInfo().Parse(dataResponse);
			var timeServer = Utils.Get<long>(dataResponse, "time_server");
			var latency = BCModel.Api.GetLatency(timeServer);
			// Same latency rule as parades; the appear effect plays only when BirthTime is below
			// 2.
			bossFishInfo.BirthTime += (int) latency;

			if (bossFishInfo.BirthTime < 2)
			{
				InstanceBossAppearFx(bossFishInfo.FishKind);
			}

			// The boss comes 3 s after its birth. Example: BirthTime 1 gives a wait of 2 s,
			// BirthTime 2 a wait of 1 s, and BirthTime 3 or more no wait.
			var delayWait = 3 - bossFishInfo.BirthTime > 0 ? 3 - bossFishInfo.BirthTime : 0;
			// Read now but used after the wait, so the world boss panel and jackpot change when
			// the boss comes in.
			var nTsp = Utils.Get<float>(dataResponse, "nTSP");
			var nextBossKind = Utils.Get<int>(dataResponse, "NextBossKind");
			var remainTime = Utils.Get<int>(dataResponse, "remaining_time");

			var hasFlipView = HasFlipView();
			var kind = bossFishInfo.PathKind.ToString();
			var pathChild = BCConfig.Api.M_FishPathData.GetFishPathFromKind(kind);
			var pos = BCConfig.Api.M_FishPathData.GetPathStartPos(kind);
			var scale = BCConfig.Api.M_FishPathData.GetPathScale(kind);

			// Boss paths get no y rotation; only the flipped view turns them 180 degrees about x.
			pos.y = hasFlipView ? (800f - pos.y) : pos.y;
			var angle = Vector3.zero;
			angle.x = hasFlipView ? 180 : 0;

			var scaleTemp = scale;
			var posTemp = pos;
			var kindTemp = kind;
			var bossFishInfoTemp = bossFishInfo;
			var pathChildTemp = pathChild;
			var hasFlipViewTemp = hasFlipView;

			yield return new WaitForSeconds(delayWait);
			if (nextBossKind > 0)
			{
				var fishWiki = BCCache.Api.DataConfig.FishWiki[nextBossKind];
				BattleView.WorldBoss.WorldBossInit(nTsp, nextBossKind, fishWiki.MultipleMin, fishWiki.MultipleMax);
			}

			// Only fish kind 105 with remaining_time above 0 opens the jackpot countdown.
			if (bossFishInfo.FishKind == 105 && remainTime > 0)
			{
				BattleView.ShowJackpot(remainTime);
			}

			BCObjectPool.Api.GetPathAsync(kind,
				(pathGo) =>
				{
					if (BattleView.FishContent == null)
					{
						Destroy(pathGo);
						return;
					}

					pathGo.transform.SetParent(BattleView.FishContent, false);
					pathGo.transform.localScale = scaleTemp;
					pathGo.transform.localPosition = posTemp;
					pathGo.transform.localRotation = Quaternion.Euler(angle);
					pathGo.SetActive(true);
					pathGo.GetComponent<BCFishPath>().InitBossFish(kindTemp, bossFishInfoTemp, pathChildTemp, hasFlipViewTemp, BattleView.IsFlipFish);
				});
		}

		/// <summary>
		/// Builds one fish path from its FishInfo. On a flipped view the start height is mirrored
		/// within 800, and the direction follows start x against 640: a left path starting below
		/// 640, or a right path starting at or past it, is turned 180 degrees about y.
		/// </summary>
		private void InstanceFish(FishInfo fishInfo, int fishDemoId = 0)
		{
			var hasFlipView = HasFlipView();
			var kind = fishInfo.PathKind.ToString();
			var pathChild = BCConfig.Api.M_FishPathData.GetFishPathFromKind(kind);
			var scale = Vector3.one * BCConfig.Api.M_ScalePath;

			var posY = fishInfo.Pos.y;
			// Changes fishInfo.Pos in place, so the mirrored height is what the path and the fish
			// later see.
			fishInfo.Pos.y = hasFlipView ? (800f - posY) : posY;
			var pathDirection = fishInfo.Pos.x < 640f ? (pathChild.IsLeft ? -1 : 1) : (pathChild.IsLeft ? 1 : -1);
			// Passed to InitFish as -1 for left paths and 1 otherwise.
			var pathSide = pathChild.IsLeft ? -1 : 1;

			var angle = Vector3.zero;
			angle.x = hasFlipView ? 180 : 0;
			angle.y = pathDirection == -1 ? 180 : 0;

			// Only for Fish Demo
			if (fishDemoId > 0 && fishInfo.FishId == 0)
			{
				// A demo fish that came without a server id takes fishDemoId.
				fishInfo.FishId = fishDemoId;
			}

			var fishInfoTemp = fishInfo;
			var pathChildTemp = pathChild;
			var scaleTemp = scale;
			var hasFlipViewTemp = hasFlipView;
			// The path kind number turned into the pool key string.
			BCObjectPool.Api.GetPathAsync(fishInfo.PathKind + string.Empty,
				(pathGo) =>
				{
					pathGo.transform.SetParent(BattleView.FishContent, false);
					pathGo.transform.localScale = scaleTemp;
					pathGo.transform.localPosition = fishInfoTemp.Pos;
					pathGo.transform.localRotation = Quaternion.Euler(angle);
					pathGo.SetActive(true);
					pathGo.GetComponent<BCFishPath>()
						.InitFish(fishInfoTemp.PathKind + string.Empty, fishInfoTemp, pathChildTemp, hasFlipViewTemp, BattleView.IsFlipFish, pathSide);
				});
		}

		public void AddFish(BCFish bcFish)
		{
			// Null fish and ids already present are ignored, so the first fish registered under an
			// id stays.
			if (bcFish != null && !FishManager.ContainsKey(bcFish.FishId))
				FishManager.Add(bcFish.FishId, bcFish);
		}

		public void RemoveFish(BCFish bcFish)
		{
			if (FishManager.ContainsKey(bcFish.FishId))
				FishManager.Remove(bcFish.FishId);
		}

		public void AddPathFish(BCFishPath bcPath)
		{
			if (!_pathManager.Contains(bcPath))
				_pathManager.Add(bcPath);
		}

		/// <summary>
		/// Removing a boss path lowers the boss count, never below 0, and restarts the background
		/// music once no boss is left. With two bosses the first removal leaves 1 and the second
		/// restarts the music.
		/// </summary>
		public void RemovePathFish(BCFishPath bcPath)
		{
			if (bcPath.PathKind == PATH_KIND.BOSS)
			{
				_bossCount--;
				if (_bossCount <= 0)
				{
					_bossCount = 0;
					PlaySoundBackground();
				}
			}

			_pathManager.Remove(bcPath);
		}

		/// <summary>
		/// Passes isFlip to TopFlip on every tracked fish.
		/// </summary>
		public void FlipAllFishManager(bool isFlip)
		{
			foreach (var item in FishManager)
			{
				item.Value.TopFlip(isFlip);
			}
		}

		/// <summary>
		/// Non-boss fish leave FishManager at once, so later catch replies no longer find them;
		/// after 2 s they are handed to the ClearFish effect, which is destroyed 2 s later. The
		/// path list is emptied whole, boss paths included.
		/// </summary>
		public IEnumerator ClearFishResponse()
		{
			var clearFishList = new Dictionary<int, BCFish>();
			foreach (var item in FishManager.Values)
			{
				if (!item.IsBoss && item != null)
				{
					if (!clearFishList.ContainsKey(item.FishId))
						clearFishList.Add(item.FishId, item);
				}
			}

			foreach (var item in clearFishList.Values)
			{
				if (item != null)
				{
					FishManager.Remove(item.FishId);
				}
			}

			_pathManager.Clear();

			yield return new WaitForSeconds(2f);

			BCObjectPool.Api.GetEffectAsync("ClearFish",
				(effect) =>
				{
					var comp = effect.transform.Find("Fade").gameObject.GetComponent<ClearFishFX>();
					effect.transform.SetParent(BattleView.EffectContent);
					effect.SetActive(true);
					comp.AddClearFishList(clearFishList);
					Destroy(effect, 2f); // Delay Destroy
				});

			// The music restarts as soon as the effect is requested, without waiting for it to
			// load.
			PlaySoundBackground();
		}

		/// <summary>
		/// Test spawn at a fixed point; PosX 1400 is past 640, so InstanceFish treats it as
		/// starting on the right.
		/// </summary>
		public void SpawnFishTesting(string fishKind, int pathKind)
		{
			var fishData = new Dictionary<string, object>
			{
				{"PosZ", 300},
				{"PathKind", pathKind},
				{"PosX", 1400},
				{"PosY", 400},
				{"FishKind", fishKind.ToInt()},
				{"ItemID", 0}
			};

			InstanceFish(new FishInfo().Parse(fishData));
		}

		/// <summary>
		/// Test parade: fish ids start at 1 and stay below FishNum, so FishNum 5 gives ids 1 to 4,
		/// with BirthTime 0 and a time_server from the local clock.
		/// </summary>
		public void SpawnParadeFishTesting(int fishKind, int pathKind)
		{
			var pathChild = BCConfig.Api.M_FishPathData.GetFishPathFromKind(pathKind.ToString());
			var fishNum = pathChild.FishNum;

			DebugX.Log(fishNum);
			var listFishData = new List<object>();
			for (var i = 1; i < fishNum; i++)
			{
				var fishData = new Dictionary<string, object>()
				{
					{"FishID", i},
					{"FishKind", fishKind},
					{"SpecialKind", 0}
				};

				listFishData.Add(fishData);
			}

			// Whole seconds since the Unix epoch from DateTime.Now, then multiplied by 1000 into
			// milliseconds.
			var tempTimeServer = (long) (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds; // This is current second 
			double timeServer = tempTimeServer * 1000; //This is milisecond
			var paradeData = new Dictionary<string, object>
			{
				{"PathKind", pathKind},
				{"BirthTime", 0},
				{"time_server", timeServer},
				{"ListFish", listFishData}
			};

			StartCoroutine(SpawnParadeRealTimeResponse(paradeData));
		}

		/// <summary>
		/// Adds one catch to the pending batch, grouped by gun: each gun has one entry holding
		/// GunID and ListFish, and each catch holds its fish ids, bullet multiple and the active
		/// skill effects. Two catches with gun 7 and one with gun 9 give two entries, the gun 7
		/// entry holding two catches. Nothing is recorded while the list is null.
		/// </summary>
		public void AddCatchFish(List<int> listFishId, int bulletMultiple, int gunID, int bulletID)
		{
			if (ListCatchedFishBaseOnGunID != null)
			{
				var catchFishData = new Dictionary<string, object>
				{
					{"ListFishID", listFishId},
					{"BulletMultiple", bulletMultiple},
					{"skill_effect_list", SkillController.Api.SkillEffectList()}
				};

				// Linear search over the batch, which holds one entry per gun id.
				var gunData = ListCatchedFishBaseOnGunID.Find(x => x.Get<int>("GunID") == gunID);
				if (gunData == null)
				{
					gunData = new Dictionary<string, object>
					{
						{"GunID", gunID},
						{"ListFish", new List<object>()}
					};

					ListCatchedFishBaseOnGunID.Add(gunData);
				}

				var listFish = gunData.Get<List<object>>("ListFish");
				if (listFish == null) listFish = new List<object>();

				listFish.Add(catchFishData);
			}
		}

		/// <summary>
		/// Flush loop: waits M_Delay_Send_CatchFish, sends any pending catches to the service of
		/// the current game state, then starts a new copy of itself. An empty batch, or a state
		/// with no case here such as DEMO, sends nothing.
		/// </summary>
		public IEnumerator SendCatchFishList()
		{
			// Delay
			yield return new WaitForSeconds(BCConfig.Api.M_Delay_Send_CatchFish);

			if (ListCatchedFishBaseOnGunID != null && ListCatchedFishBaseOnGunID.Count > 0)
			{
				switch (BCConfig.Api.GameState)
				{
					case GAME_STATE.BATTLE:
						DebugX.Log("SendCatchFishList - Battle: " + ListCatchedFishBaseOnGunID.DeepTrace());
						// The battle callback does nothing; battle results are handled by the
						// USER_CATCH_FISH case.
						BCBattleService.Api.SendRequest((dataResponse) =>
						{
						}, "USER_CATCH_FISH", "ListGun", ListCatchedFishBaseOnGunID);
						break;
					case GAME_STATE.CHALLENGE:
					case GAME_STATE.TOURNAMENT:
						DebugX.Log("SendCatchFishList - Challenge/Tournament: " + ListCatchedFishBaseOnGunID.DeepTrace());
						// Challenge and tournament both send CHALLENGE_USER_CATCH_FISH, and the
						// reply goes straight to CatchFishResponse.
						BCExternalService.Api.SendRequest((dataResponse) =>
						{
							CatchFishResponse(dataResponse);
						}, "CHALLENGE_USER_CATCH_FISH", "ListGun", ListCatchedFishBaseOnGunID);
						break;
					case GAME_STATE.PK:
						DebugX.Log("SendCatchFishList - PK: " + ListCatchedFishBaseOnGunID.DeepTrace());
						BCPKService.Api.SendRequest((dataResponse) =>
						{
							CatchFishResponse(dataResponse);
						}, "PK_USER_CATCH_FISH", "ListGun", ListCatchedFishBaseOnGunID);
						break;
				}
			}

			// Each pass ends by starting the next, so one pass is always waiting.
			StartCoroutine(SendCatchFishList());
		}

		/// <summary>
		/// Handles the server's catch results for any seat. Within a gun, FishID 0 means the hit
		/// did not kill and only its effect is applied. A gun entry with no catches is skipped, and
		/// a catch handled as a special fish skips only the plain fish FX.
		/// </summary>
		public void CatchFishResponse(Dictionary<string, object> dataResponse)
		{
			var stationId = Utils.Get<int>(dataResponse, "StationID");
			var stationIdView = GetStationView(stationId);
			// Both sides are view seats, so this is true only for catches by our own seat.
			var isMine = stationIdView == MySelfInfo.StationId;

			// -1 marks a reply without TotalGold; no gold display changes then.
			var totalGold = -1L;
			if (dataResponse.ContainsKey("TotalGold"))
			{
				totalGold = Utils.Get<long>(dataResponse, "TotalGold");
			}

			var listGun = Utils.Get<List<object>>(dataResponse, "ListGun", true);
			if (listGun == null || listGun.Count <= 0)
			{
				return;
			}

			foreach (Dictionary<string, object> gunItem in listGun)
			{
				// Per-catch results for this gun; a gun with none is skipped.
				var listCatchData = gunItem.Get<List<object>>("catched_fish");
				if (listCatchData == null || listCatchData.Count <= 0)
				{
					continue;
				}

				var gunID = Utils.Get<int>(gunItem, "GunID");

				// Energy is applied only for our own seat.
				if (gunItem.ContainsKey("energy") && isMine)
				{
					SkillController.Api.UpdateUserSkillEnergy(Utils.Get<int>(gunItem, "energy"));
				}

				foreach (Dictionary<string, object> catchFishItem in listCatchData)
				{
					// Process Effect on Fish
					if (catchFishItem.ContainsKey("effect_on_fish"))
					{
						// Skill effects go on the named fish even when the hit did not kill; boss
						// fish skip skills not marked IsEffectOnBoss and parade fish skip those
						// not marked IsEffectOnParadeFish.
						var effectOnFishData = Utils.Get<Dictionary<string, object>>(catchFishItem, "effect_on_fish");
						var fishEffectId = Utils.Get<int>(effectOnFishData, "fish_effect_id");
						var listSkillEffect = Utils.Get<List<object>>(effectOnFishData, "skill_effect_list");
						if (FishManager.ContainsKey(fishEffectId) && FishManager[fishEffectId] != null)
						{
							var fish = FishManager[fishEffectId];
							foreach (int skillId in listSkillEffect)
							{
								var skill = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillId);
								//IS not effect on boss
								if (!skill.IsEffectOnBoss && fish.GetPathFish().PathKind == PATH_KIND.BOSS)
								{
									continue;
								}

								//IS not effect on parade
								if (!skill.IsEffectOnParadeFish && fish.GetPathFish().PathKind == PATH_KIND.PARADE_FISH)
								{
									continue;
								}

								fish.AddFishEffect(skill);
							}
						}
					}

					var fishId = Utils.Get<int>(catchFishItem, "FishID");
					if (fishId == 0)
					{
						// That means the fish was not caught
						continue;
					}

					// The reward shown: pk_point_reward overrides battle_point_reward, which
					// overrides GoldReward; 0 when none is sent.
					var fishGoldReward = 0L;
					if (catchFishItem.ContainsKey("GoldReward"))
					{
						fishGoldReward = Utils.Get<long>(catchFishItem, "GoldReward");
					}

					if (catchFishItem.ContainsKey("battle_point_reward"))
					{
						fishGoldReward = Utils.Get<long>(catchFishItem, "battle_point_reward");
					}

					if (catchFishItem.ContainsKey("pk_point_reward"))
					{
						fishGoldReward = Utils.Get<long>(catchFishItem, "pk_point_reward");
					}

					// Only positive ids go on; a negative FishID passes the 0 check but nothing
					// below runs for it.
					var isDeadFish = fishId > 0;

					// Case: Fish dead
					if (isDeadFish)
					{
						// Our dead target is dropped and every tracked bullet loses its lock id,
						// so no bullet keeps the dead fish's id.
						if (LockFishId == fishId)
						{
							RefreshLockFish();
							foreach (var bullet in _bulletManager)
							{
								if (bullet != null)
								{
									bullet.LockedFishId = 0; // Set Lock None
								}
							}
						}

						// Update Gold
						if (totalGold >= 0)
						{
							// Our own gold goes through the catch-fish display and is stored in
							// MySelfInfo; other seats only update their display.
							if (isMine)
							{
								BattleView.UserUpdateGoldCatchFish(stationIdView, totalGold);
								MySelfInfo.Gold = totalGold;
							}
							else
							{
								BattleView.UserUpdateGold(stationIdView, totalGold);
							}
						}

						// Special fish play their own effects and deaths inside
						// ProcessSpecialFishDie; true skips the plain effect below.
						var result = ProcessSpecialFishDie(catchFishItem, fishGoldReward, gunID, stationIdView);
						if (result)
						{
							continue;
						}

						// A fish already gone from FishManager, such as after CLEAR_FISH, gets no
						// effect.
						if (FishManager.ContainsKey(fishId) && FishManager[fishId] != null)
						{
							var fishData = FishManager[fishId];
							InstanceFishFx(stationIdView, fishGoldReward, fishData, FISH_SIZE.NONE, FISH_SIZE.NONE);
							// Play Fx
							fishData.PlayDie();
						}
					}
				} // End Loop
			}

			if (isMine)
			{
				if (dataResponse.ContainsKey("Level"))
				{
					var level = Utils.Get<int>(dataResponse, "Level");
					// The level-up display plays only for a rise, but the sent Level is stored
					// either way.
					if (level > MySelfInfo.Level)
					{
						BattleView.UserUpdateLevel(stationIdView, level);
					}

					MySelfInfo.Level = level;
				}

				if (dataResponse.ContainsKey("Exp"))
				{
					MySelfInfo.Exp = Utils.Get<long>(dataResponse, "Exp");
				}
			}
		}

		/// <summary>
		/// Same flow as CatchFishResponse for catches made by a special fish, with three
		/// differences: catched_fish and energy sit at the top level, a dead lock target is not
		/// released here, and ProcessSpecialFishDie gets MySelfInfo.ActiveGun as the gun for every
		/// seat.
		/// </summary>
		public void CatchSpecialFishResponse(Dictionary<string, object> dataResponse)
		{
			int stationId = Utils.Get<int>(dataResponse, "StationID");
			var stationIdView = GetStationView(stationId);
			var isMine = stationIdView == MySelfInfo.StationId;

			var totalGold = -1L;
			if (dataResponse.ContainsKey("TotalGold"))
			{
				totalGold = Utils.Get<long>(dataResponse, "TotalGold");
			}

			var listData = Utils.Get<List<object>>(dataResponse, "catched_fish");
			if (listData == null || listData.Count <= 0)
			{
				return;
			}

			if (dataResponse.ContainsKey("energy") && isMine)
			{
				SkillController.Api.UpdateUserSkillEnergy(Utils.Get<int>(dataResponse, "energy"));
			}

			foreach (Dictionary<string, object> catchFishItem in listData)
			{
				if (catchFishItem.ContainsKey("effect_on_fish"))
				{
					var effectOnFishData = Utils.Get<Dictionary<string, object>>(catchFishItem, "effect_on_fish");

					var fishEffectId = Utils.Get<int>(effectOnFishData, "fish_effect_id");
					var listSkillEffect = Utils.Get<List<object>>(effectOnFishData, "skill_effect_list");
					if (FishManager.ContainsKey(fishEffectId) && FishManager[fishEffectId] != null)
					{
						var fish = FishManager[fishEffectId];
						foreach (int skillId in listSkillEffect)
						{
							var skill = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillId);
							//IS not effect on boss
							if (!skill.IsEffectOnBoss && fish.GetPathFish().PathKind == PATH_KIND.BOSS)
							{
								continue;
							}

							//IS not effect on parade
							if (!skill.IsEffectOnParadeFish && fish.GetPathFish().PathKind == PATH_KIND.PARADE_FISH)
							{
								continue;
							}

							fish.AddFishEffect(skill);
						}
					}
				}

				var fishId = Utils.Get<int>(catchFishItem, "FishID");
				if (fishId == 0)
				{
					// That means the fish was not caught
					continue;
				}

				var fishGoldReward = 0L;
				if (catchFishItem.ContainsKey("GoldReward"))
				{
					fishGoldReward = Utils.Get<long>(catchFishItem, "GoldReward");
				}

				if (catchFishItem.ContainsKey("battle_point_reward"))
				{
					fishGoldReward = Utils.Get<long>(catchFishItem, "battle_point_reward");
				}

				if (catchFishItem.ContainsKey("pk_point_reward"))
				{
					fishGoldReward = Utils.Get<long>(catchFishItem, "pk_point_reward");
				}

				var isDeadFish = fishId > 0;
				// Case: Fish dead
				if (isDeadFish)
				{
					//Update Gold
					if (totalGold >= 0)
					{
						if (isMine)
						{
							BattleView.UserUpdateGoldCatchFish(stationIdView, totalGold);
							MySelfInfo.Gold = totalGold;
						}
						else
						{
							BattleView.UserUpdateGold(stationIdView, totalGold);
						}
					}

					var result = ProcessSpecialFishDie(catchFishItem, fishGoldReward, MySelfInfo.ActiveGun, stationIdView);
					if (result)
					{
						continue;
					}

					if (FishManager.ContainsKey(fishId) && FishManager[fishId] != null)
					{
						var fishData = FishManager[fishId];
						InstanceFishFx(stationIdView, fishGoldReward, fishData, FISH_SIZE.NONE, FISH_SIZE.NONE);
						// Play Fx
						fishData.PlayDie();
					}
				}
			} // End Loop

			if (isMine)
			{
				if (dataResponse.ContainsKey("Level"))
				{
					var level = Utils.Get<int>(dataResponse, "Level");
					if (level > MySelfInfo.Level)
					{
						BattleView.UserUpdateLevel(stationIdView, level);
					}

					MySelfInfo.Level = level;
				}

				if (dataResponse.ContainsKey("Exp"))
				{
					MySelfInfo.Exp = Utils.Get<long>(dataResponse, "Exp");
				}
			}
		}

		/// <summary>
		/// Drops any target and returns to seeking; passing true to CheckLockFish keeps LockFishId
		/// at the 0 set here.
		/// </summary>
		public void RefreshLockFish()
		{
			LockFishId = 0;
			BattleView.UpdateUnLockFish();
			IsCheckLockFish = true;
			CheckLockFish(IsCheckLockFish);
			BattleView.LockFishState();
		}

		/// <summary>
		/// Stores the total and updates the plain gold display of our own seat.
		/// </summary>
		public void UpdateMyselfGold(long totalGold)
		{
			MySelfInfo.Gold = totalGold;
			BattleView.UserUpdateGold(MySelfInfo.StationId, totalGold);
		}

		/// <summary>
		/// Plays a special fish's death and returns true when it did, so the caller skips the plain
		/// effect; it returns false when the fish is not tracked or its wiki entry has no listed
		/// group type. Once the fish is found, a dropped card is delivered first, then a held item,
		/// a fish game or the group type decides the rest, in that order.
		/// </summary>
		private bool ProcessSpecialFishDie(Dictionary<string, object> data, long goldReward, int gunID, int stationId)
		{
			var fishId = Utils.Get<int>(data, "FishID");

			if (!FishManager.ContainsKey(fishId))
			{
				return false;
			}

			var isMine = MySelfInfo.StationId == stationId;
			var fish = FishManager[fishId];

			// Fish Item Drop
			if (data.ContainsKey("COF"))
			{
				// COF carries a dropped card; a known consumable flies from the fish to the
				// catcher's avatar, and the method goes on to the other checks.
				var cardData = Utils.Get<Dictionary<string, object>>(data, "COF");
				var cardID = Utils.Get<int>(cardData, "shop_id");

				if (BCCache.Api.DataConfig.ListConsumable.ContainsKey(cardID))
				{
					var card_item = BCCache.Api.DataConfig.ListConsumable[cardID];
					var cardQuantity = Utils.Get<int>(cardData, "quantity");
					var targetPos = BattleView.UserInDeskList[stationId].AvatarImage.transform.position;
					BCObjectPool.Api.GetEffectAsync("FishItemDelivery",
						(goDelivery) =>
						{
							goDelivery.transform.SetParent(BattleView.TopPriorityContent);
							var deliveryScript = goDelivery.GetComponent<BCSpecialFishItemDeliveryView>();
							deliveryScript.transform.position = fish.transform.position;
							goDelivery.SetActive(true);
							deliveryScript.Init(card_item, targetPos, false, false);
						});
				}
			}

			// Item Key
			if (fish.HasItem)
			{
				// Item fish: the item flies to the catcher, and the fish's plain effect and death
				// play inside the delivery callback rather than here.
				var foundItemView = fish.transform.GetComponentInChildren<BCSpecialFishItemView>();
				if (foundItemView != null)
				{
					var targetPos = BattleView.UserInDeskList[stationId].AvatarImage.transform.position;
					BCObjectPool.Api.GetEffectAsync("FishItemDelivery",
						(goDelivery) =>
						{
							goDelivery.transform.SetParent(BattleView.TopPriorityContent);
							var deliveryScript = goDelivery.GetComponent<BCSpecialFishItemDeliveryView>();
							deliveryScript.transform.position = foundItemView.transform.position;
							foundItemView.gameObject.SetActive(false);
							goDelivery.SetActive(true);
							deliveryScript.Init(foundItemView.itemData, targetPos, false, false);
							InstanceFishFx(stationId, goldReward, fish, FISH_SIZE.NONE, FISH_SIZE.NONE);
							fish.PlayDie();
						});
				}

				return true;
			}

			// Fish game: with fish_game_gold above 0 the fish dies for every seat, but only the
			// catcher asks the server to start the game and opens its popup on ec 0.
			var fishGameGold = Utils.Get<long>(data, "fish_game_gold");
			if (fish.HasFishGame && fishGameGold > 0)
			{
				var gameItemView = fish.transform.GetComponentInChildren<BCSpecialFishItemView>();
				if (gameItemView != null && isMine)
				{
					var gameType = gameItemView.FishGameId;
					switch (gameType)
					{
						case FishGameType.ONE_TWO_THREE:
							BCBattleService.Api.SendFishGameStart((dataResponse) =>
							{
								var ec = Utils.Get<int>(dataResponse, "ec");
								if (ec == 0)
								{
									long prizegold = Utils.Get<long>(dataResponse, "prize_gold");
									BCViewHelper.Api.Popup.Show("OneTwoThreeView", (go) =>
									{
										var oneTwoThreeInstanceController = go.GetComponent<OneTwoThreeView>();
										oneTwoThreeInstanceController.SetData(fishGameGold, prizegold);
									});
								}
							}, fish.FishId, (int) gameItemView.FishGameId, fishGameGold);
							break;
					}
				}

				fish.PlayDie();
				return true;
			}

			// A kind without a wiki entry leaves fishConfig null, which matches no case and
			// returns false.
			BCCache.Api.DataConfig.FishWiki.TryGetValue(fish.FishKind, out var fishConfig);

			switch (fishConfig?.GroupType)
			{
				// King: every on-screen fish of the configured child kind is hit, and the catcher
				// reports their ids with the king's effect id.
				case EnumFishGroupType.King:
					var fishChildKind = BCCache.Api.DataConfig.FishKingData[fishConfig.FishKind];
					var listChildFish = FishManager.Values.ToList().FindAll(x => x.FishKind == fishChildKind.FishChildId);

					var listChildId = new List<int>();
					foreach (var item in listChildFish)
					{
						if (item != null)
						{
							// Off-screen fish are skipped, so only visible ones are hit and
							// reported.
							if (!CheckOverlapFish(item.GetRect()))
							{
								continue;
							}

							listChildId.Add(item.FishId);
							item.PlayBulletHit();
						}
					}

					if (isMine)
					{
						if (BCConfig.Api.GameBattleData.SendCatchSpecialFish != null)
						{
							BCConfig.Api.GameBattleData.SendCatchSpecialFish(fishId, fishConfig.EffectId, listChildId, gunID);
						}
						else
						{
							BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
						}
					}

					// The king plays its effect at its own sizes and dies for every seat.
					InstanceFishFx(stationId, goldReward, fish);
					fish.PlayDie();
					break;

				// Bomb: every on-screen fish is hit and reported, which can include the bomb fish
				// itself since it is still in FishManager.
				case EnumFishGroupType.Bomb:
					var listFish = FishManager.Values.ToList();
					var listFishId = new List<int>();
					foreach (var item in listFish)
					{
						if (item != null)
						{
							if (!CheckOverlapFish(item.GetRect()))
							{
								continue;
							}

							listFishId.Add(item.FishId);
							item.PlayBulletHit();
						}
					}

					if (isMine)
					{
						if (BCConfig.Api.GameBattleData.SendCatchSpecialFish != null)
						{
							BCConfig.Api.GameBattleData.SendCatchSpecialFish(fishId, fishConfig.EffectId, listFishId, gunID);
						}
						else
						{
							BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
						}
					}

					// The effect is placed at the bomb fish and handed to DelayPushEffect with 4
					// s; the bomb fish is destroyed instead of playing its death.
					var bombData = BCCache.Api.DataConfig.SpecialFishFx[fishConfig.EffectId];
					var effectName = bombData.EffectName;

					var fishTemp = fish;
					var stationIdTemp = stationId;
					var goldRewardTemp= goldReward;
					BCObjectPool.Api.GetEffectAsync(effectName,
						(bulletHitHxGo) =>
						{
							bulletHitHxGo.name = effectName;
							bulletHitHxGo.transform.SetParent(BattleView.NetContent, false);
							bulletHitHxGo.transform.position = new Vector3(fishTemp.transform.position.x, fishTemp.transform.position.y, 0);
							bulletHitHxGo.transform.localScale = Vector3.one;
							bulletHitHxGo.transform.SetAsLastSibling();
							bulletHitHxGo.SetActive(true);
							StartCoroutine(BCObjectPool.Api.DelayPushEffect(4, bulletHitHxGo.name, bulletHitHxGo));
							InstanceFishFx(stationIdTemp, goldRewardTemp, fishTemp, FISH_SIZE.NONE, FISH_SIZE.NONE);
							fishTemp.Destroy();
						});
					break;

				// BlackHole: each call of OnUpdateBlackHoldFx reports the on-screen fish within
				// EffectValue of the effect's centre, so one black hole can send several reports.
				case EnumFishGroupType.BlackHole:
					var blackHoleData = BCCache.Api.DataConfig.SpecialFishFx[fishConfig.EffectId];
					var blackHoleEffectName = blackHoleData.EffectName;

					var fishTemp2 = fish;
					var fishEffectId = fishConfig.EffectId;
					var fishId1 = fishId;
					var stationIdTemp2 = stationId;
					var goldRewardTemp2 = goldReward;
					BCObjectPool.Api.GetEffectAsync(blackHoleEffectName,
						(go) =>
						{
							go.name = blackHoleEffectName;
							go.SetActive(true);
							var blackHoleFx = go.GetComponent<BCBlackHoleFishFxView>();

							blackHoleFx.transform.SetParent(BattleView.NetContent, false);
							blackHoleFx.transform.position = new Vector3(fishTemp2.transform.position.x, fishTemp2.transform.position.y, 0);
							blackHoleFx.transform.localScale = Vector3.one;
							blackHoleFx.gameObject.SetActive(true);
							blackHoleFx.Init(blackHoleData);
							blackHoleFx.transform.SetAsLastSibling();
							blackHoleFx.OnUpdateBlackHoldFx = delegate(BCBlackHoleFishFxView fxData)
							{
								var listChildId2 = new List<int>();
								foreach (var item in FishManager.Values)
								{
									if (item != null)
									{
										if (!CheckOverlapFish(item.GetRect()))
										{
											continue;
										}

										var pos = item.transform.position;
										pos.z = 0f;
										var distance = (pos - blackHoleFx.transform.position).magnitude;
										// Distance is measured with z set to 0; with EffectValue
										// 200 a fish 150 units away is taken and one 250 away is
										// not.
										if (distance <= blackHoleFx.Data.EffectValue)
										{
											listChildId2.Add(item.FishId);
											item.PlayBulletHit();
										}
									}
								}

								if (isMine)
								{
									if (BCConfig.Api.GameBattleData.SendCatchSpecialFish != null)
									{
										BCConfig.Api.GameBattleData.SendCatchSpecialFish(fishId1, fishEffectId, listChildId2, gunID);
									}
									else
									{
										BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
									}
								}
							};

							// Nothing runs when the effect completes.
							blackHoleFx.OnCompleteFx = delegate(BCBlackHoleFishFxView fxData) { };

							InstanceFishFx(stationIdTemp2, goldRewardTemp2, fishTemp2, FISH_SIZE.NONE, FISH_SIZE.NONE);
							fishTemp2.PlayDie();
						});
					break;

				// Lighting: chains the dead fish to its nearest on-screen fish of other kinds, at
				// most EffectValue of them. With EffectValue 3 and five candidates the chain is
				// dead fish, first, second, third: three links and four ids, the dead fish's own
				// id first.
				case EnumFishGroupType.Lighting:
					var listFish1 = new List<BCFish>();
					foreach (var item in FishManager.Values)
					{
						if (item != null && item.FishKind != fish.FishKind)
						{
							if (!CheckOverlapFish(item.GetRect()))
							{
								continue;
							}

							listFish1.Add(item);
						}
					}

					// Sort by near distance
					listFish1.Sort(delegate(BCFish a, BCFish b)
					{
						var aDistance = (fish.transform.position - a.transform.position).magnitude;
						var bDistance = (fish.transform.position - b.transform.position).magnitude;
						return aDistance.CompareTo(bDistance);
					});

					var lightningEffectData = BCCache.Api.DataConfig.SpecialFishFx[fishConfig.EffectId];
					var lightningEffectValue = lightningEffectData.EffectValue;
					// Fewer candidates shorten the chain; none leaves no chain at all.
					if (listFish1.Count < lightningEffectValue)
					{
						lightningEffectValue = listFish1.Count;
					}

					var delayTimeEffect = 0.2f;

					// Process Fx
					if (lightningEffectValue > 0)
					{
						lightningEffectValue += 1;
						// Add current fish to list
						listFish1.Insert(0, fish);

						var fishIdsTemp = new List<int>();
						// Each link hits and pauses both of its fish; the last link also adds the
						// far fish's id.
						for (var i = 0; i < lightningEffectValue - 1; i++)
						{
							var currentFish = listFish1[i];
							var nextFish = listFish1[i + 1];

							currentFish.PlayBulletHit();

							currentFish.GetPathFish().Pause();
							nextFish.GetPathFish().Pause();

							fishIdsTemp.Add(currentFish.FishId);

							if (i == lightningEffectValue - 2)
							{
								// The last element, add it and play hit fx
								fishIdsTemp.Add(nextFish.FishId);
								nextFish.PlayBulletHit();
							}

							var lightningEffectName = lightningEffectData.EffectName;
							var curFishTemp = currentFish;
							var nextFishTemp = nextFish;
							BCObjectPool.Api.GetEffectAsync(lightningEffectName,
								(go) =>
								{
									go.name = lightningEffectName;
									var fx = go.GetComponent<BCLightFishFxView>();
									fx.transform.SetParent(BattleView.NetContent, false);
									go.SetActive(true);
									// If either fish is gone before the effect loads, the effect
									// goes straight back to the pool.
									if (curFishTemp != null && nextFishTemp != null)
									{
										fx.Init(curFishTemp.gameObject, nextFishTemp.gameObject);
									}
									else
									{
										BCObjectPool.Api.PushEffect(go.name, go);
									}
								});
						}

						// After 0.2 s the chained fish resume swimming, the special fish dies and
						// the catcher reports the chain.
						LeanTween.delayedCall(delayTimeEffect,
							() =>
							{
								foreach (var fishId3 in fishIdsTemp)
								{
									if (FishManager.ContainsKey(fishId3))
									{
										var fishInDict = FishManager[fishId3];
										if (fishInDict != null)
										{
											fishInDict.PlaySwim();
											fishInDict.GetPathFish().Resume();
										}
									}
								}

								InstanceFishFx(stationId, goldReward, fish, FISH_SIZE.NONE, FISH_SIZE.NONE);
								fish.PlayDie();

								if (isMine)
								{
									if (BCConfig.Api.GameBattleData.SendCatchSpecialFish != null)
									{
										BCConfig.Api.GameBattleData.SendCatchSpecialFish(fishId, fishConfig.EffectId, fishIdsTemp, gunID);
									}
									else
									{
										BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
									}
								}
							});
					}
					else
					{
						// No candidates, or an EffectValue of 0: only the special fish's own
						// effect and death play.
						InstanceFishFx(stationId, goldReward, fish, FISH_SIZE.NONE, FISH_SIZE.NONE);
						fish.PlayDie();
					}

					break;

				// Wheel: the fish dies for every seat, and only the catcher spins a wheel built
				// from the rewards for the effect's level.
				case EnumFishGroupType.Wheel:
					// Read before PlayDie so the wheel appears where the fish died.
					var fishPosition = fish.transform.position;
					InstanceFishFx(stationId, goldReward, fish, FISH_SIZE.NONE, FISH_SIZE.NONE);
					fish.PlayDie();
					if (!MySelfInfo.StationId.Equals(stationId))
					{
						return true;
					}

					var specialFishInfo = Utils.Get<Dictionary<string, object>>(data, "special_fish_info");

					var idSuiteDropRate = Utils.Get<int>(specialFishInfo, "idSuiteDropRate");

					var wheelEffectData = BCCache.Api.DataConfig.SpecialFishFx[fishConfig.EffectId];
					var levelOfWheelFx = wheelEffectData.EffectValue;
					var rewards = BCCache.Api.DataConfig.GetSuiteDropRateRewards(levelOfWheelFx);

					var stationIdTemp1 = stationId;
					BCObjectPool.Api.GetEffectAsync(wheelEffectData.EffectName,
						(goFx) =>
						{
							goFx.name = wheelEffectData.EffectName;
							var wheelFx = goFx.GetComponent<BCSpinFishFxView>();
							goFx.SetActive(true);

							var position1 = fishPosition;
							position1.z = 0f;

							var targetDesk = BattleView.UserInDeskList[stationIdTemp1];
							wheelFx.transform.SetParent(targetDesk.transform, false);
							// The wheel sits under the catcher's desk and takes its scale, then is
							// moved back to the fish's world position.
							wheelFx.transform.localScale = targetDesk.transform.localScale;
							wheelFx.transform.SetAsLastSibling();
							wheelFx.transform.position = position1;
							wheelFx.Init(rewards, idSuiteDropRate, targetDesk.Gun.transform.position);
							// After the wheel's total delay, a won item flies from the win spot to
							// the avatar at twice its appear time; with no item nothing is
							// delivered.
							LeanTween.delayedCall(wheelFx.TotalDelay(),
								() =>
								{
									if (wheelFx.dropItem == null)
									{
										return;
									}

									var wheelFxTemp = wheelFx;
									BCObjectPool.Api.GetEffectAsync("FishItemDelivery",
										(goDelivery) =>
										{
											// The battle can end while the delivery effect loads.
											if (BCBattleController.Api != null)
											{
												goDelivery.name = "FishItemDelivery";
												var deliveryScript = goDelivery.GetComponent<BCSpecialFishItemDeliveryView>();
												deliveryScript.transform.SetParent(wheelFxTemp.transform.parent);
												goDelivery.SetActive(true);
												deliveryScript.AppearTime *= 2f;
												deliveryScript.transform.position = wheelFxTemp.goFxWin.transform.position;
												var parentScale = wheelFxTemp.transform.parent.localScale;
												// A negative world y scale on the wheel flips the y
												// of the copied parent scale, so the delivery keeps
												// the wheel's vertical orientation.
												if (wheelFxTemp.transform.lossyScale.y < 0)
												{
													parentScale.y *= -1;
												}

												deliveryScript.transform.localScale = parentScale;
												deliveryScript.Init(wheelFxTemp.dropItem, targetDesk.AvatarImage.transform.position, true, true);
											}
										});
								});
						});
					break;

				default:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Sends only when there is at least one id, so an empty special catch makes no request.
		/// </summary>
		public void SendCatchSpecialFish(int fishId, int effectID, List<int> ids, int gunID)
		{
			if (ids != null && ids.Count > 0)
			{
				BCBattleService.Api.SendRequest("USER_CATCH_SPECIAL_FISH", "FishID", fishId, "effect_id", effectID, "ids", ids, "GunID", gunID);
			}
		}

		/// <summary>
		/// Gold is added on the client from GoldReward, not taken from a server total. The medal
		/// plays at the killer's seat when it is found; with no seat (-1) none plays.
		/// </summary>
		void BossDieResponse(Dictionary<string, object> dataResponse)
		{
			var bossId = Utils.Get<int>(dataResponse, "BossID");
			var userId = Utils.Get<int>(dataResponse, "UserID");
			// Read as int here and passed both to our stored gold and to the effect.
			var goldReward = Utils.Get<int>(dataResponse, "GoldReward");

			// Compares user ids, not seats, so no seat conversion is needed for the gold update.
			var isMine = userId == MySelfInfo.UserId;
			if (isMine)
			{
				MySelfInfo.Gold = goldReward + MySelfInfo.Gold;
			}

			var isDeadFish = bossId > 0;

			if (isDeadFish)
			{
				if (FishManager.ContainsKey(bossId) && FishManager[bossId] != null)
				{
					var fish = FishManager[bossId];
					// The effect plays at the first active desk whose user matches UserID, and the
					// method returns there.
					foreach (var item in BattleView.UserInDeskList)
					{
						if (item.isActiveAndEnabled && (userId == item.UserInfo.UserId))
						{
							// UserInfo.StationId is already a view station.
							var stationIDView = item.UserInfo.StationId;
							InstanceFishFx(stationIDView, goldReward, fish, FISH_SIZE.NONE, FISH_SIZE.NONE);
							// Play Fx
							fish.PlayDie();
							return;
						}
					}

					// With no matching desk, the gun and avatar positions stay zero, so a
					// boss-size effect uses its Init variant without a gun.
					InstanceFishFx(-1, goldReward, fish);
					// Play Fx
					fish.PlayDie();
				}
			}
		}

		/// <summary>
		/// Plays the reward effect with the gold effect forced to GOLD size, without killing the
		/// boss; gold displays take TotalGold from the reply.
		/// </summary>
		void BossRewardResponse(Dictionary<string, object> dataResponse)
		{
			var goldReward = Utils.Get<long>(dataResponse, "GoldReward");
			var userId = Utils.Get<int>(dataResponse, "UserID");
			var bossId = Utils.Get<int>(dataResponse, "BossID");
			var stationId = Utils.Get<int>(dataResponse, "StationID");
			var stationIdView = GetStationView(stationId);
			var totalGold = Utils.Get<long>(dataResponse, "TotalGold");

			if (FishManager.ContainsKey(bossId) && FishManager[bossId] != null)
			{
				var fish = FishManager[bossId];
				InstanceFishFx(stationIdView, goldReward, fish, FISH_SIZE.NONE, FISH_SIZE.GOLD);
			}

			// Gold is updated at the seat from StationID even when the boss is no longer tracked.
			var isMine = stationIdView == MySelfInfo.StationId;
			if (isMine)
			{
				BattleView.UserUpdateGoldCatchFish(stationIdView, totalGold);
			}
			else
			{
				BattleView.UserUpdateGold(stationIdView, totalGold);
			}
		}

		/// <summary>
		/// Kills the boss and hides the jackpot only while the boss is still tracked; gold displays
		/// update either way from TotalGold.
		/// </summary>
		private void JackPotResponse(Dictionary<string, object> dataResponse)
		{
			var goldReward = Utils.Get<long>(dataResponse, "GoldReward");
			var userId = Utils.Get<int>(dataResponse, "UserID");
			var bossId = Utils.Get<int>(dataResponse, "BossID");
			var stationId = Utils.Get<int>(dataResponse, "StationID");
			var stationIdView = GetStationView(stationId);
			var totalGold = Utils.Get<long>(dataResponse, "TotalGold");

			if (FishManager.ContainsKey(bossId) && FishManager[bossId] != null)
			{
				var fish = FishManager[bossId];
				InstanceFishFx(stationIdView, goldReward, fish, FISH_SIZE.NONE, FISH_SIZE.NONE);
				fish.PlayDie();
				BattleView.HideJackpot();
			}

			var isMine = stationIdView == MySelfInfo.StationId;
			if (isMine)
			{
				BattleView.UserUpdateGoldCatchFish(stationIdView, totalGold);
			}
			else
			{
				BattleView.UserUpdateGold(stationIdView, totalGold);
			}
		}

		void UpdateJackpotPrice(Dictionary<string, object> dataResponse)
		{
			var jackpotPrice = Utils.Get<long>(dataResponse, "JackpotPrice");
			BattleView.UpdateJackpotPrice(jackpotPrice);
		}

		/// <summary>
		/// Checks that the player can pay, spawns own bullets for angleList and reports the shot.
		/// It returns without firing in demo state, in PK with no gold, when the buy-more check
		/// fails, when the gun is stepped down to its lowest multiple, and when the aim is outside
		/// the gun's range.
		/// </summary>
		public void UserFire(List<float> angleList, int lockFishId)
		{
			// Current bullet multiple and gun of our own seat, read from the view.
			var multipleB = BattleView.GetBulletMultipleFromStationID(MySelfInfo.StationId);
			var gunKindInfo = BattleView.GetGunKindFromStationID(MySelfInfo.StationId);

			switch (BCConfig.Api.GameState)
			{
				case GAME_STATE.DEMO: //DEMO
					return;

				// In PK any gold above 0 lets the shot through.
				case GAME_STATE.PK:
					//Check gold in bag
					if (MySelfInfo.Gold <= 0)
					{
						BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_PK_OUT_OF_BULLET"));
						return;
					}

					break;

				case GAME_STATE.BATTLE:
				case GAME_STATE.CHALLENGE:
				case GAME_STATE.TOURNAMENT:
					// With buy-more on, a balance below the cheapest volley opens the buy flow:
					// the lowest multiple's Money times the shot count, or the shot count alone
					// with ammo. Money 10 and 3 shots need 30, so 25 gold opens it.
					if (BCConfig.Api.GameBattleData.isBuyMore)
					{
						//Check Gold in bag
						if ((MySelfInfo.Gold < gunKindInfo.BulletMultiple[0].Money * BCConfig.Api.CurrentMultipleShot && !BCConfig.Api.GameBattleData.isUseAmmo)
						    || (MySelfInfo.Gold < BCConfig.Api.CurrentMultipleShot && BCConfig.Api.GameBattleData.isUseAmmo))
						{
							// Refresh Fish
							var remainTime = BattleView.CheckLockFishCoolDown();
							// When CheckLockFishCoolDown reports time left, the lock is dropped
							// first.
							if (remainTime > 0)
							{
								RefreshLockFish();
							}

							if (BCConfig.Api.GameBattleData.NotEnoughMoneyAction != null)
							{
								List<BuyMoreData> buyMoreListData = null;
								// Only challenge and tournament look up a buy-more list; in a
								// normal battle the action gets null.
								switch (BCConfig.Api.GameState)
								{
									case GAME_STATE.CHALLENGE:
										buyMoreListData = BCCache.Api.DataConfig.Challenges.Find(x => x.BattleID == BCChallengeController.Api.GetChallengeBattleID()).BuyMoreListData;
										break;

									case GAME_STATE.TOURNAMENT:
										buyMoreListData = BCCache.Api.DataConfig.TournamentDatas[BCTournamentController.Api.GetTournamentType()].BuyMoreListData;
										break;
								}

								BCConfig.Api.GameBattleData.NotEnoughMoneyAction(gunKindInfo, BCConfig.Api.GameBattleData.isUseAmmo, buyMoreListData);
							}
							else
							{
								BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
							}

							return;
						}
					}

					// Without ammo, a gun above its lowest multiple that cannot pay for all shots
					// is stepped down to the lowest, the server is told, and this shot is not
					// fired. Money 100 with 2 shots needs 200, so 150 gold steps it down.
					if (MySelfInfo.Gold < multipleB.Money * BCConfig.Api.CurrentMultipleShot && BCConfig.Api.GameState != GAME_STATE.DEMO
					    && (multipleB.Money > gunKindInfo.BulletMultiple[0].Money && !BCConfig.Api.GameBattleData.isUseAmmo))
					{
						BattleView.UserInDeskList[MySelfInfo.StationId].UpdateMultipleShot(gunKindInfo.BulletMultiple[0].Money);
						ChangeMyselfGunInGame(gunKindInfo.ID, gunKindInfo.BulletMultiple[0].Money);
						SendChangeGunIngame(gunKindInfo.ID);
						return;
					}

					break;
			}

			var floatHalfLength = angleList.Count * 0.5f;
			var floor = (int) floatHalfLength;
			var ceil = floatHalfLength - floor;
			var index = 0;
			if (ceil >= 0.5f)
			{
				//Take ceil
				floor += 1;
				index = floor;
			}
			else
			{
				//Take floor
				index = floor;
			}

			// Recovers the aim from the first bullet: index is n/2 rounded half up, and firstAngle
			// is angleList[0] - (index - n) * MaxMultipleShotAngle / (n + 1). With three bullets
			// the first is aim - M/4 and index is 2, so adding M/4 gives the aim back; with two,
			// index 1 and M/3 do the same.
			var offset = BCConfig.Api.MaxMultipleShotAngle / (angleList.Count + 1);

			// since this value indicates angle of first bullet so far only belong to shooter, not platform. 
			var firstAngle = angleList[0] - (index - angleList.Count) * offset;

			// The gun only turns and fires when the aim lies in its seat's range.
			if (CheckMaxRangeGun(firstAngle, MySelfInfo.StationId))
			{
				BattleView.UserShot(MySelfInfo.StationId, firstAngle);

				// From here will generate bullet
				var bulletAngleList = new List<float>();
				var listId = new List<int>();
				for (var i = 0; i < angleList.Count; i++)
				{
					// Each bullet takes the next id, and the ids go out with the shot.
					_bulletIDCounter++;
					listId.Add(_bulletIDCounter);
					// Changes the caller's list in place: on view seats 2 and 3 the sign flips, so
					// 30 becomes -30.
					angleList[i] *= GetAngleView(MySelfInfo.StationId);
					var bullet = InstanceFire(MySelfInfo.StationId, angleList[i], multipleB.Money, lockFishId, gunKindInfo.ID, gunKindInfo.GunRadius, _bulletIDCounter);
					bullet.IsMine = true;
					AddBullet(bullet);
					bulletAngleList.Add(angleList[i]);
				}

				// The bullets are already on screen here; the report goes through
				// GameBattleData.SendUserFire with the signed angles.
				if (BCConfig.Api.GameBattleData.SendUserFire != null)
				{
					SkillController.Api.DisableSkillHintType(EnumSkillHint.GUN_MULTIPLE_X2);
					SkillController.Api.DisableSkillHintType(EnumSkillHint.GUN_MULTIPLE_X3);

					DebugX.Log(bulletAngleList[0].GetType());
					BCConfig.Api.GameBattleData.SendUserFire(bulletAngleList, multipleB.Money, gunKindInfo.ID, lockFishId, listId);
				}
				else
				{
					BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
				}
			}
		}

		/// <summary>
		/// Opens the box only once; both buttons quit the battle and open the gem view when the
		/// quit completes.
		/// </summary>
		public void ShowNotEnoughMoneyBox(GunKindInfo gunKindInfo, bool isUseAmmo, List<BuyMoreData> buyMoreData)
		{
			if (_confirmNoMoney == null)
			{
				_confirmNoMoney = BCViewHelper.Api.ShowConfirmBox(LanguageManager.api.GetKey("ID_GUI_BATTLE_NOT_ENOUGH_MONEY"), () =>
				{
					QuitBattle(() =>
					{
						BCGameController.Api.ShowGemView(EnumChargeUnit.Diamond);
					});
				}, () =>
				{
					QuitBattle(() =>
					{
						BCGameController.Api.ShowGemView(EnumChargeUnit.Diamond);
					});
				});
			}
		}

		/// <summary>
		/// Show Quick Buy if can buy more
		/// </summary>
		public void ShowQuickBuy(GunKindInfo gunKindInfo, bool isUseAmmo, List<BuyMoreData> buyMoreListData)
		{
			// When the quick buy finishes, a balance still below the cheapest multiple quits the
			// battle.
			BCViewHelper.Api.Popup.Show("ChallengeQuickBuyView",
				(go) =>
				{
					var challengeQuickBuyView = go.GetComponent<ChallengeQuickBuyView>();
					challengeQuickBuyView.InitQuickBuy(buyMoreListData, isUseAmmo, () =>
					{
						if (MySelfInfo.Gold < gunKindInfo.BulletMultiple[0].Money)
						{
							BCConfig.Api.GameBattleData.QuitBattle(null);
						}
					});
				},
				true,
				null,
				true,
				true,
				false);
		}

		public void AddBullet(BCBullet bcBullet)
		{
			if (!_bulletManager.Contains(bcBullet))
				_bulletManager.Add(bcBullet);
		}

		/// <summary>
		/// Reads and writes the gun group on our own desk, so MySelfInfo must be set.
		/// </summary>
		public int GunGroupID
		{
			get { return BattleView.UserInDeskList[MySelfInfo.StationId].CurrentGunGroupID; }
			set { BattleView.UserInDeskList[MySelfInfo.StationId].CurrentGunGroupID = value; }
		}

		public int GunID
		{
			get { return BattleView.UserInDeskList[MySelfInfo.StationId].CurrentGunKindID; }
			set { BattleView.UserInDeskList[MySelfInfo.StationId].CurrentGunKindID = value; }
		}

		/// <summary>
		/// Updates our desk's gun and multiple, copies the desk's gun info into BCConfig, shows the
		/// new gun's skill icon and plays the change effect for 1.5 s. The server is told
		/// separately through SendChangeGunIngame.
		/// </summary>
		public void ChangeMyselfGunInGame(int gunID, int bulletMultiple)
		{
			BattleView.UserInDeskList[MySelfInfo.StationId].UpdateGunKindID(MySelfInfo.StationId, bulletMultiple, gunID);
			BCConfig.Api.MyselfGunKindInfo = BattleView.UserInDeskList[MySelfInfo.StationId].CurrentGunKindInfo;
			var skillId = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(gunID).SkillID;

			BattleView.SkillGroupsView.SetSkillIcon(EnumIngameSkillType.GUN_SKILL, 1, skillId);

			//Instance Effect Change Gun
			InstanceChangeGunFx("change_gun", MySelfInfo.StationId, 1.5f);
		}

		public void RemoveBullet(BCBullet bcBullet)
		{
			_bulletManager.Remove(bcBullet);
		}
		
		/// <summary>
		/// Allowed angles, with M = MaxAngleGun and m = MinAngleGun. Seats 0 and 1 accept [-m, M -
		/// m] or [-(M - m), -(M - 2m)]; seats 2 and 3 accept (-(M - m), m) or (M - 2m, M - m). With
		/// M 180 and m 10, seat 0 takes -10 to 170 or -170 to -160, and seat 2 takes between -170
		/// and 10 or between 160 and 170, ends excluded.
		/// </summary>
		private bool CheckMaxRangeGun(float angle, int stationId)
		{
			if ((((angle > -(BCConfig.Api.MaxAngleGun - BCConfig.Api.MinAngleGun)) && (angle < BCConfig.Api.MinAngleGun))
				 || (angle > BCConfig.Api.MaxAngleGun - 2 * BCConfig.Api.MinAngleGun) && (angle < BCConfig.Api.MaxAngleGun - BCConfig.Api.MinAngleGun)) && stationId > 1 ||
				(angle >= -BCConfig.Api.MinAngleGun && angle <= (BCConfig.Api.MaxAngleGun - BCConfig.Api.MinAngleGun) || 
				angle >= -(BCConfig.Api.MaxAngleGun - BCConfig.Api.MinAngleGun) && angle <= -(BCConfig.Api.MaxAngleGun - 2 * BCConfig.Api.MinAngleGun)) && stationId <= 1)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Multiplies the angles in place by our seat's sign from GetAngleView and sends USER_FIRE
		/// with the gun, multiple and locked fish.
		/// </summary>
		public void SendUserFire(List<float> angleList, int bulletMultiple, int gunID, int lockedFishId, List<int> listID)
		{
			for (var i = 0; i < angleList.Count; i++)
			{
				angleList[i] *= GetAngleView(MySelfInfo.StationId);
			}

			BCBattleService.Api.SendRequest("USER_FIRE", "GunID", gunID, "BulletMultiple", bulletMultiple, "Angle", angleList, "LockedFishID", lockedFishId);
		}

		/// <summary>
		/// Our own seat only takes the new balance, since UserFire already drew its bullets; for
		/// other seats the shot is rebuilt from the reply and drawn.
		/// </summary>
		public void UserFireResponse(Dictionary<string, object> dataResponse)
		{
			var stationId = Utils.Get<int>(dataResponse, "StationID");
			var stationView = GetStationView(stationId);
			// Same precedence as resource updates: bullet_left over battle_gold over Gold, and 0
			// when none is sent.
			var gold = 0L;

			if (dataResponse.ContainsKey("Gold"))
			{
				gold = Utils.Get<long>(dataResponse, "Gold");
			}

			if (dataResponse.ContainsKey("battle_gold"))
			{
				gold = Utils.Get<long>(dataResponse, "battle_gold");
			}

			if (dataResponse.ContainsKey("bullet_left"))
			{
				gold = Utils.Get<long>(dataResponse, "bullet_left");
			}

			//That is myself
			if (stationView == MySelfInfo.StationId)
			{
				MySelfInfo.Gold = gold;
				// Only for myselt, Other player I will make visually
				BattleView.UserUpdateGold(stationView, gold);
			}
			else
			{
				// With ammo, a sent BulletMultiple is copied to the other player's desk, and the
				// gun is refreshed only when it differs from the old one.
				if (dataResponse.ContainsKey("BulletMultiple") && BCConfig.Api.GameBattleData.isUseAmmo)
				{
					var oldMultiple = BattleView.UserInDeskList[stationView].CurrentBulletMultiple.Money;
					BattleView.UserInDeskList[stationView].CurrentBulletMultiple.Money = Utils.Get<int>(dataResponse, "BulletMultiple");
					BattleView.UserInDeskList[stationView].UpdateMultipleShot(BattleView.UserInDeskList[stationView].CurrentBulletMultiple.Money);
					if (oldMultiple != Utils.Get<int>(dataResponse, "BulletMultiple"))
					{
						BattleView.UserInDeskList[stationView].UpdateGunKindID(stationView, BattleView.UserInDeskList[stationView].CurrentBulletMultiple.Money, BattleView.UserInDeskList[stationView].CurrentGunKindID);
					}
				}

				var gunID = Utils.Get<int>(dataResponse, "GunID");
				var gunKindInfo = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(gunID);
				var listAngleResponse = Utils.Get<List<object>>(dataResponse, "Angle");
				DebugX.Log(listAngleResponse[0].GetType());

				var listAngle = new List<float>();
				foreach (var item in listAngleResponse)
				{
					// Each angle must be a boxed float; this cast throws on a boxed double.
					listAngle.Add((float) item);
				}

				var bulletMultiple = Utils.Get<int>(dataResponse, "BulletMultiple");
				var lockedFishId = Utils.Get<int>(dataResponse, "LockedFishID");

				var floatHalfLength = listAngle.Count * 0.5f;
				var floor = (int) floatHalfLength;
				var ceil = floatHalfLength - floor;
				var index = 0;
				if (ceil >= 0.5f)
				{
					//Take ceil
					floor += 1;
					index = floor;
				}
				else
				{
					//Take floor
					index = floor;
				}

				var offset = BCConfig.Api.MaxMultipleShotAngle / (listAngle.Count + 1);

				// since this value indicates angle of first bullet so far only belong to shooter, not platform. 
				var firstAngle = listAngle[0] - (index - listAngle.Count) * offset;
				// Same recovery of the aim as in UserFire, then the shooter's view sign; the gun
				// turns before the bullets spawn.
				firstAngle *= GetAngleView(stationView);
				BattleView.UserShot(stationView, firstAngle, bulletMultiple, gunID, gold);

				for (var i = 0; i < listAngle.Count; i++)
				{
					listAngle[i] *= GetAngleView(stationView);
					// Other players' bullets get the default id 0.
					var bullet = InstanceFire(stationView, listAngle[i], bulletMultiple, lockedFishId, gunID, gunKindInfo.GunRadius);
					AddBullet(bullet);
				}
			}
		}

		/// <summary>
		/// This function just for make effect fire, it just shoot off screen according angle
		/// </summary>
		private BCBullet InstanceFire(int stationId, float angle, int bulletMultiple, int lockFishId, int gunID, int gunRadius, int bulletID = 0)
		{
			var posB = BattleView.GetBulletPosition(stationId);
			var bulletGO = BCObjectPool.Api.GetBullet(stationId);

			// Own bullets go into MyselfBulletContent, whose child count is what the bullet cap in
			// Update checks.
			if (stationId == MySelfInfo.StationId)
			{
				bulletGO.transform.SetParent(BattleView.MyselfBulletContent, false);
			}
			else
			{
				bulletGO.transform.SetParent(BattleView.BulletContent, false);
			}

			bulletGO.transform.localScale = Vector3.one;
			bulletGO.transform.position = posB;
			bulletGO.SetActive(true);
			var bcBullet = bulletGO.GetComponent<BCBullet>();
			bcBullet.Angle = angle;
			bcBullet.BulletMultiple = bulletMultiple;
			bcBullet.LockedFishId = lockFishId;
			// Every hit comes back to OnHitFishEffectAction, which opens the net.
			bcBullet.OnHitFishEffectAction = OnHitFishEffectAction;
			bcBullet.Init(stationId, gunID, gunRadius, bulletID);
			BCSound.Api.PlaySound("gun_shot");
			return bcBullet;
		}

		/// <summary>
		/// Opens a net at the hit point. Only our own hits pass a callback, which sends the net's
		/// catch to GameBattleData.AddCatchFish with this bullet's id; nets of other seats only
		/// play.
		/// </summary>
		private void OnHitFishEffectAction(int stationID, Vector3 pos, int gunRadius, int bulletMultiple, int gunID, int bulletID)
		{
			var netGO = BCObjectPool.Api.GetNet(stationID);
			netGO.transform.SetParent(BattleView.NetContent, false);
			netGO.transform.position = new Vector3(pos.x, pos.y);
			netGO.transform.localScale = Vector3.one;
			netGO.SetActive(true);
			netGO.transform.SetAsLastSibling();
			var bulletHitFxLogic = netGO.GetComponent<BCBulletHitFx>();
			if (stationID == MySelfInfo.StationId)
			{
				bulletHitFxLogic.Init(stationID, gunRadius, bulletMultiple, gunID,
					(listfish, bulletmultiple, gunid) =>
					{
						BCConfig.Api.GameBattleData.AddCatchFish(listfish, bulletmultiple, gunid, bulletID);
					});
			}
			else
			{
				bulletHitFxLogic.Init(stationID, gunRadius, bulletMultiple, gunID);
			}
		}

		public void UserFireSkill(float angle, float posX, float posY, int gunID, int skillId)
		{
			BCBattleService.Api.SendRequest("USER_FIRE_SKILL", "Angle", angle, "PosX", posX, "PosY", posY, "GunID", gunID, "SkillID", skillId);
		}

		/// <summary>
		/// Plays the hit on every tracked fish in the list at once, then sends the catch with our
		/// desk's gun kind id.
		/// </summary>
		public void SendSkillCatchFish(int skillId, int bulletId, List<int> listFish)
		{
			foreach (var id in listFish)
			{
				if (FishManager.ContainsKey(id))
					FishManager[id].PlayBulletHit();
			}

			BCBattleService.Api.SendRequest("USE_SKILL_CATCH_FISH",
				"GunID", BattleView.UserInDeskList[MySelfInfo.StationId].CurrentGunKindID,
				"SkillID", skillId,
				"ListFish", SUtils.ToListObject(listFish));
		}

		/// <summary>
		/// Same flow as CatchFishResponse for skill catches; energy is read from the top level for
		/// our own seat, and ProcessSpecialFishDie gets MySelfInfo.ActiveGun.
		/// </summary>
		public void SkillCatchFishResponse(Dictionary<string, object> dataResponse)
		{
			var stationId = Utils.Get<int>(dataResponse, "StationID");
			var stationIdView = GetStationView(stationId);
			var isMine = stationIdView == MySelfInfo.StationId;

			var totalGold = -1L;
			if (dataResponse.ContainsKey("TotalGold"))
			{
				totalGold = Utils.Get<long>(dataResponse, "TotalGold");
			}

			var listDataResponse = Utils.Get<List<object>>(dataResponse, "catched_fish");

			if (listDataResponse == null || listDataResponse.Count <= 0)
			{
				return;
			}

			foreach (Dictionary<string, object> item in listDataResponse)
			{
				// Process Effect on Fish
				if (item.ContainsKey("effect_on_fish"))
				{
					var effectOnFishData = Utils.Get<Dictionary<string, object>>(item, "effect_on_fish");
					var fishEffectId = Utils.Get<int>(effectOnFishData, "fish_effect_id");
					var listSkillEffect = Utils.Get<List<object>>(effectOnFishData, "skill_effect_list");
					if (FishManager.ContainsKey(fishEffectId) && FishManager[fishEffectId] != null)
					{
						var fish = FishManager[fishEffectId];
						foreach (int skillId in listSkillEffect)
						{
							var skill = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillId);
							//IS not effect on boss
							if (!skill.IsEffectOnBoss && fish.GetPathFish().PathKind == PATH_KIND.BOSS)
							{
								continue;
							}

							//IS not effect on parade
							if (!skill.IsEffectOnParadeFish && fish.GetPathFish().PathKind == PATH_KIND.PARADE_FISH)
							{
								continue;
							}

							fish.AddFishEffect(skill);
						}
					}
				}

				var fishId = Utils.Get<int>(item, "FishID");
				if (fishId == 0)
				{
					// That means the fish was not caught
					continue;
				}

				var fishGoldReward = 0L;
				if (item.ContainsKey("GoldReward"))
				{
					fishGoldReward = Utils.Get<long>(item, "GoldReward");
				}

				if (item.ContainsKey("battle_point_reward"))
				{
					fishGoldReward = Utils.Get<long>(item, "battle_point_reward");
				}

				if (item.ContainsKey("pk_point_reward"))
				{
					fishGoldReward = Utils.Get<long>(item, "pk_point_reward");
				}

				// For kills, gold displays change only when the catch has a reward above 0 and the
				// reply carries TotalGold.
				var isDeadFish = fishId > 0;
				// Case: Fish dead
				if (isDeadFish)
				{
					//Update Gold
					if (totalGold >= 0 && fishGoldReward > 0)
					{
						if (isMine)
						{
							BattleView.UserUpdateGoldCatchFish(stationIdView, totalGold);
							MySelfInfo.Gold = totalGold;
						}
						else
						{
							BattleView.UserUpdateGold(stationIdView, totalGold);
						}
					}

					// ActiveGun is passed for every seat, as in CatchSpecialFishResponse.
					var result = ProcessSpecialFishDie(item, fishGoldReward, MySelfInfo.ActiveGun, stationIdView);
					if (result)
					{
						continue;
					}

					if (FishManager.ContainsKey(fishId) && FishManager[fishId] != null)
					{
						var fishData = FishManager[fishId];
						InstanceFishFx(stationIdView, fishGoldReward, fishData, FISH_SIZE.NONE, FISH_SIZE.NONE);
						// Play Fx
						fishData.PlayDie();
					}
				}
			} // End Loop

			if (isMine)
			{
				if (dataResponse.ContainsKey("Level"))
				{
					var level = Utils.Get<int>(dataResponse, "Level");
					if (level > MySelfInfo.Level)
					{
						BattleView.UserUpdateLevel(stationIdView, level);
					}

					MySelfInfo.Level = level;
				}

				if (dataResponse.ContainsKey("energy"))
				{
					SkillController.Api.UpdateUserSkillEnergy(Utils.Get<int>(dataResponse, "energy"));
				}

				if (dataResponse.ContainsKey("Exp"))
				{
					MySelfInfo.Exp = Utils.Get<long>(dataResponse, "Exp");
				}
			}
		}

		#endregion

		#region Instance Effect

		/// <summary>
		/// Plays the reward effects of a death in two steps: a medal chosen by the fish's
		/// MedalType, then a gold effect chosen by size. Medal and gold sizes default to the fish's
		/// own size and can be overridden. A stationId of -1 leaves the gun and avatar positions at
		/// zero.
		/// </summary>
		private void InstanceFishFx(int stationId, long goldReward, BCFish fish, FISH_SIZE customMedalEffect = FISH_SIZE.NONE, FISH_SIZE customGoldEffect = FISH_SIZE.NONE)
		{
			var gunPos = Vector3.zero;
			var avatarPos = Vector3.zero;
			if (stationId >= 0)
			{
				gunPos = BattleView.GetGunPositon(stationId);
				avatarPos = BattleView.GetPlayerAvatarPosition(stationId);
			}

			var fishPos = fish.transform.position;
			var isMine = stationId == MySelfInfo.StationId;

			var fishSize = fish.FishSize;
			BCCache.Api.DataConfig.FishWiki.TryGetValue(fish.FishKind, out var fishWiki);

			var medalSize = fishSize;
			if (customMedalEffect != FISH_SIZE.NONE)
			{
				medalSize = customMedalEffect;
			}

			// BossRewardResponse passes GOLD here, so GoldFishFX plays whatever the fish's size.
			var effectSize = fishSize;
			if (customGoldEffect != FISH_SIZE.NONE)
			{
				effectSize = customGoldEffect;
			}

			// A kind with no wiki entry has no medal.
			var medalType = (FISH_MEDAL_TYPE) (fishWiki?.MedalType ?? 0);
			switch (medalType)
			{
				case FISH_MEDAL_TYPE.REGULAR_MEDAL:
					// The medals need a seat (-1 has none). Once the last medal's time is over, any
					// size may show its medal again.
					if (_medalEffectTime >= BCConfig.Api.M_MedalEffectTime && stationId >= 0)
					{
						_medalEffectID = 0;
						// Our own catch gets medal_2 in EffectContent carrying the reward, and
						// goldReward becomes 0 so the size effect below shows none of it. Other
						// seats get medal_boss at their desk without share time and keep their
						// reward for the size effect.
						switch (medalSize)
						{
							case FISH_SIZE.BIG:
								// The big medal plays for our own catch once the last medal's
								// time is over (the id is reset above), so a smaller catch cannot
								// replace a bigger medal already on screen.
								if ((_medalEffectID < (int) fishSize) && isMine)
								{
									_medalEffectID = (int) fishSize;
									_medalEffectTime = 0f;
									var goldRewardTemp = goldReward;
									goldReward = 0;
									BCObjectPool.Api.GetEffectAsync("medal_2",
										(medal2, inputStationID, inputGoldReward, inputFishKind, inputgunPos, inputShareTime) =>
										{
											medal2.transform.SetParent(BattleView.EffectContent, false);
											medal2.SetActive(true);
											medal2.GetComponent<MedalFX>().InitMedal(inputGoldReward, inputFishKind, inputgunPos, inputShareTime);
										}, stationId, goldRewardTemp, fish.FishKind, gunPos, fishWiki.ShareTime);
								}
								else
								{
									BCObjectPool.Api.GetEffectAsync("medal_boss",
										(medalboss, inputStationID, inputGoldReward, inputfishKind, inputGunPos, inputShareTime) =>
										{
											medalboss.transform.SetParent(BattleView.UserInDeskList[inputStationID].MedalPosition, false);
											medalboss.SetActive(true);
											medalboss.GetComponent<MedalFX>().InitMedal(inputGoldReward, inputfishKind, inputGunPos);
										}, stationId, goldReward, fish.FishKind, gunPos);
								}

								break;

							// Same rule for gold fish, with medal_3 for our own catch.
							case FISH_SIZE.GOLD:
								if (_medalEffectID < (int) fishSize && isMine)
								{
									_medalEffectID = (int) fishSize;
									_medalEffectTime = 0f;
									var goldRewardTemp = goldReward;
									goldReward = 0;
									BCObjectPool.Api.GetEffectAsync("medal_3",
										(medal3, inputStationID, inputGoldReward, inputFishKind, inputGunPos, inputShareTime) =>
										{
											medal3.transform.SetParent(BattleView.EffectContent, false);
											medal3.SetActive(true);
											medal3.GetComponent<MedalFX>().InitMedal(inputGoldReward, inputFishKind, inputGunPos, inputShareTime);
										}, stationId, goldRewardTemp, fish.FishKind, gunPos, fishWiki.ShareTime);
								}
								else
								{
									BCObjectPool.Api.GetEffectAsync("medal_boss",
										(medalboss, inputStationID, inputGoldReward, inputFishKind, inputGunPos, inputShareTime) =>
										{
											medalboss.transform.SetParent(BattleView.UserInDeskList[inputStationID].MedalPosition, false);
											medalboss.SetActive(true);
											medalboss.GetComponent<MedalFX>().InitMedal(inputGoldReward, inputFishKind, inputGunPos);
										}, stationId, goldReward, fish.FishKind, gunPos);
								}

								break;

							// For a boss, our own catch puts medal_boss in EffectContent with
							// share time; other seats get it at their desk.
							case FISH_SIZE.BOSS:
								if ((_medalEffectID < (int) fishSize) && isMine)
								{
									_medalEffectID = (int) fishSize;
									_medalEffectTime = 0f;
									var goldRewardTemp = goldReward;
									goldReward = 0;
									BCObjectPool.Api.GetEffectAsync("medal_boss",
										(medalboss, inputStationID, inputGoldReward, inputFishKind, inputGunPos, inputShareTime) =>
										{
											medalboss.transform.SetParent(BattleView.EffectContent, false);
											medalboss.SetActive(true);
											medalboss.GetComponent<MedalFX>().InitMedal(inputGoldReward, inputFishKind, inputGunPos, inputShareTime);
										}, stationId, goldRewardTemp, fish.FishKind, gunPos, fishWiki.ShareTime);
								}
								else
								{
									BCObjectPool.Api.GetEffectAsync("medal_boss",
										(medalboss, inputStationID, inputGoldReward, inputFishKind, inputGunPos, inputShareTime) =>
										{
											medalboss.transform.SetParent(BattleView.UserInDeskList[inputStationID].MedalPosition, false);
											medalboss.SetActive(true);
											medalboss.GetComponent<MedalFX>().InitMedal(inputGoldReward, inputFishKind, inputGunPos);
										}, stationId, goldReward, fish.FishKind, gunPos);
								}

								break;
						}
					}

					break;

				// No timer check here, and the method returns afterwards, so no size effect
				// follows; with no seat nothing plays.
				case FISH_MEDAL_TYPE.UNDEAD_BOSS_MEDAL:
					if (stationId < 0) return;
					BCObjectPool.Api.GetEffectAsync("medal_boss",
						(medalboss, inputStationID, inputGoldReward, inputFishKind, inputGunPos, inputShareTime) =>
						{
							medalboss.transform.SetParent(BattleView.UserInDeskList[inputStationID].MedalPosition, false);
							medalboss.SetActive(true);
							// Only our own catch passes share time to the medal.
							if (isMine)
							{
								medalboss.GetComponent<MedalFX>().InitMedal(inputGoldReward, inputFishKind, inputGunPos, inputShareTime);
							}
							else
							{
								medalboss.GetComponent<MedalFX>().InitMedal(inputGoldReward, inputFishKind, inputGunPos);
							}
						}, stationId, goldReward, fish.FishKind, gunPos, fishWiki.ShareTime);
					return;
			}

			// Sizes with no case here, NONE among them, show no gold effect.
			switch (effectSize)
			{
				case FISH_SIZE.SMALL:
					BCObjectPool.Api.GetEffectAsync("SmallFishFX",
						(smallEffectGo) =>
						{
							smallEffectGo.transform.SetParent(BattleView.EffectContent, false);
							smallEffectGo.SetActive(true);
							var fx = smallEffectGo.GetComponent<BCSmallFishFX>();
							fx.Init(fish.FishGoldEffect, goldReward, fishPos, gunPos);
						});
					break;

				case FISH_SIZE.MEDIUM:
					BCObjectPool.Api.GetEffectAsync("MediumFishFX",
						(mediumEffectGo) =>
						{
							mediumEffectGo.transform.SetParent(BattleView.EffectContent, false);
							mediumEffectGo.SetActive(true);
							var fx = mediumEffectGo.GetComponent<BCMediumFishFX>();
							fx.Init(goldReward, fishPos, gunPos);
						});
					break;

				case FISH_SIZE.BIG:
					BCObjectPool.Api.GetEffectAsync("BigFishFX",
						(bigEffectGo) =>
						{
							bigEffectGo.transform.SetParent(BattleView.EffectContent, false);
							bigEffectGo.SetActive(true);
							var fx = bigEffectGo.GetComponent<BCBigFishFX>();
							fx.Init(goldReward, fishPos, gunPos);
						});
					break;

				case FISH_SIZE.GOLD:
					BCObjectPool.Api.GetEffectAsync("GoldFishFX",
						(goldEffectGo) =>
						{
							goldEffectGo.transform.SetParent(BattleView.EffectContent, false);
							goldEffectGo.SetActive(true);
							var fx = goldEffectGo.GetComponent<BCGoldFishFX>();
							fx.Init(goldReward, fishPos, gunPos);
						});
					break;

				case FISH_SIZE.BOSS:
					BCObjectPool.Api.GetEffectAsync("BossFishFX",
						(goldEffectGo) =>
						{
							goldEffectGo.transform.SetParent(BattleView.EffectContent, false);
							goldEffectGo.SetActive(true);
							var fx = goldEffectGo.GetComponent<BCBossFishFX>();
							// A zero gun position, as with a seat of -1, uses the Init variant
							// with false.
							if (gunPos != Vector3.zero)
							{
								fx.Init(goldReward, fishPos, gunPos);
							}
							else
							{
								fx.Init(goldReward, fishPos, gunPos, false);
							}
						});
					break;
			}
		}

		/// <summary>
		/// Shows the boss asset name with a _gold suffix and destroys the effect after 6 s;
		/// FishWiki must contain bossKind.
		/// </summary>
		private void InstanceBossAppearFx(int bossKind)
		{
			BCObjectPool.Api.GetEffectAsync("BossAppearFX",
				(effect) =>
				{
					var controller = effect.GetComponent<BCBossAppearController>();
					var assetResName = BCCache.Api.DataConfig.FishWiki[bossKind].Asset2D + "_gold";
					effect.transform.SetParent(BattleView.EffectContent.transform);
					effect.SetActive(true);
					controller.SetData(assetResName);
					Destroy(effect, 6f); // Delay Destroy
				});
		}

		/// <summary>
		/// Placed at the seat's gun and destroyed after delaytime; the default 0 destroys it after
		/// the current frame's update.
		/// </summary>
		public void InstanceChangeGunFx(string fxName, int stationId, float delaytime = 0)
		{
			BCObjectPool.Api.GetEffectAsync(fxName,
				(effect) =>
				{
					effect.transform.SetParent(BattleView.EffectContent);
					effect.transform.position = BattleView.UserInDeskList[stationId].Gun.GunObject.transform.position;
					effect.SetActive(true);
					Destroy(effect, delaytime);
				});
		}

		public void ShowChatBox(Dictionary<string, object> dic)
		{
			var chatID = Utils.Get<int>(dic, "id");

			var userID = Utils.Get<int>(dic, "UserID");

			var serverStationID = Utils.Get<int>(dic, "StationID");
			// The message carries a server seat, converted before indexing the desks.
			var stationID = GetStationView(serverStationID);

			BattleView.UserInDeskList[stationID].ShowChatMessage(chatID);
		}

		public void SendChat(Action<Dictionary<string, object>> onCompleteAction, int chatID)
		{
			BCBattleService.Api.SendRequest((data) =>
				{
					onCompleteAction(data);
				}, "USER_CHAT",
				"id", chatID);
		}

		public void SendGiftEffect(Dictionary<string, object> dict)
		{
			var itemShopID = Utils.Get<int>(dict, "shop_id");
			var fromStationID = Utils.Get<int>(dict, "from");
			var toStationID = Utils.Get<int>(dict, "to");

			// Both ends become view seats, and the avatar positions are read now, before the
			// effect loads.
			fromStationID = GetStationView(fromStationID);
			toStationID = GetStationView(toStationID);

			var startPos = BattleView.UserInDeskList[fromStationID].AvatarImage.transform.position;
			var targetPos = BattleView.UserInDeskList[toStationID].AvatarImage.transform.position;

			BCObjectPool.Api.GetEffectAsync("GiftItemUserVisible",
				(go) =>
				{
					go.transform.SetParent(BattleView.TopPriorityContent, false);
					go.SetActive(true);
					go.GetComponent<OtherUserGiftItemVisible>().InitItem(itemShopID, fromStationID, toStationID, startPos, targetPos);
				});
		}

		public void ShowChangeWingView()
		{
			BattleView.ShowChangeWingView();
		}

		/// <summary>
		/// Does nothing for the wing already active and asks only for owned wings; the change
		/// itself happens in ChangeWingResponse.
		/// </summary>
		public void SendChangeWing(int id)
		{
			if (id == BCModel.Api.Player.InfoBase.Active_Wing)
			{
				return;
			}
			
			if (BCModel.Api.Player.InfoBase.WingActiveList.ContainsKey(id))
			{
				BCBattleService.Api.SendRequest("CHANGE_WING", "id", id);
			}
			else
			{
				BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_NO_WING"));
			}
			
		}

		public void ChangeWingResponse(Dictionary<string, object> dic)
		{
			var userID = Utils.Get<int>(dic, "UserID");
			// The seat comes from the view's user lookup, not from a seat field.
			var stationID = BattleView.GetStationIDBaseOnUserID(userID);
			var wingID = Utils.Get<int>(dic, "id");

			//Set User Wing
			BattleView.UserInDeskList[stationID].ChangeUserWing(wingID);

			// Only our own seat updates the stored active wing.
			if (stationID == MySelfInfo.StationId)
			{
				BCModel.Api.Player.InfoBase.Active_Wing = wingID;
				BattleView.ChangeActiveWing(wingID);
			}
		}

		public void ChangeMyselfAvatar(string avatarId)
		{
			BattleView.UserInDeskList[MySelfInfo.StationId].ChangeAvatar(avatarId);
		}

		#endregion

		#region Audio
		/// <summary>
		/// Play Background
		/// </summary>
		void PlaySoundBackground()
		{
			// Also restarted when the last boss path is removed and after CLEAR_FISH.
			string soundName = "bg_battle1";
			BCSound.Api.PlayMusic(soundName);
		}

		/// <summary>
		/// Shows an equipment experience notice; can_buy arrives as an int and is turned into a
		/// bool. The reset callback puts the default gun back on the model, desk, config and
		/// server, or sets the wing to 0 on the model and our desk.
		/// </summary>
		private void ItemExpValueNotify(Dictionary<string, object> data)
		{
			int id = Utils.Get<int>(data, "id");
			EQUIPMENT_TYPE type = (EQUIPMENT_TYPE)Utils.Get<int>(data, "type");
			bool canBuy = Utils.ToBool(Utils.Get<int>(data, "can_buy"));

			BCViewHelper.Api.PopupNotify.Show("EquipmentExpNotify",
				(go) =>
				{
					BCEquipmentExpNotifyView equipmentExpNotify = go.GetComponent<BCEquipmentExpNotifyView>();
					equipmentExpNotify.Init(id, type, canBuy);
					equipmentExpNotify.OnResetDefaultEquiment = delegate (int equimentId, int equipmentType)
					{
						switch ((EQUIPMENT_TYPE)equipmentType)
						{
							case EQUIPMENT_TYPE.GUN:
								GunKindInfo gunData = BCCache.Api.DataConfig.Skins.GetGunBaseDefault();
								if (gunData != null)
								{
									BCModel.Api.Player.InfoBase.Active_GunGroup = gunData.GroupID;
									BCModel.Api.Player.InfoBase.Active_Gun = gunData.ID;
									// These setters write to our own desk, so desk and model agree
									// before the gun change runs.
									GunID = gunData.ID;
									GunGroupID = gunData.GroupID;
									ChangeMyselfGunInGame(gunData.ID, gunData.BulletMultiple[0].Money);
									SendChangeGunIngame(gunData.ID);
								}
								break;
							case EQUIPMENT_TYPE.WING:
								BCModel.Api.Player.InfoBase.Active_Wing = 0;
								BattleView.UserInDeskList[MySelfInfo.StationId].ChangeUserWing(0);
								break;
						}
					};
				},
				true,
				null,
				true,
				true,
				false);
		}
		#endregion

		#region Fish Game
		/// <summary>
		/// Thin wrappers that pass the fish game calls straight to the battle service.
		/// </summary>
		public void FishGameStart(Action<Dictionary<string, object>> onCompleteAction, int fishID, int fishGameID, long currentGold)
		{
			BCBattleService.Api.SendFishGameStart(onCompleteAction, fishID, fishGameID, currentGold);
		}

		/// <summary>
		/// 1 2 3
		/// </summary>
		public void FishGamePlay(Action<Dictionary<string, object>> onCompleteAction, int oneTwoThreeID, long currentGold)
		{
			BCBattleService.Api.SendFishGamePlay(onCompleteAction, oneTwoThreeID, currentGold);
		}

		public void FishGameQuit(Action<Dictionary<string, object>> onCompleteAction, long currentGold)
		{
			BCBattleService.Api.SendFishGameQuit(onCompleteAction, currentGold);
		}

		#endregion

		#region Change Gun
		/// <summary>
		/// Asks the server to change gun; the reply's energy refreshes the skill energy.
		/// </summary>
		public void SendChangeGunIngame(int GunID)
		{
			BCBattleService.Api.SendChangeGunIngame((dataResponse) =>
			{
				int energy = Utils.Get<int>(dataResponse, "energy");
				SkillController.Api.UpdateUserSkillEnergy(energy);
			}, GunID);
		}
		#endregion
	}
}
