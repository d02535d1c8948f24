/*
 * Runs a fishing mini-game. Start shows the login screen and either restores the saved player name
 * or opens a name view. The play button builds fresh fish and path tracking, loads the UI and hook
 * prefabs asynchronously, and starts two coroutines that keep spawning fish paths and rising
 * bombs. Update turns a click into a hook shot aimed at the pointer. The hook's callbacks either
 * award gold for a caught fish or pass a bomb hit to the UI, which owns score, shields and game
 * over. Nothing can be shot until OnPlayButtonClick has run and both async loads have set UI and
 * _hook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Studio.BC
{
public class BCFishHookController : MonoBehaviour
{
	
	#region Public variables
	public Transform FishContent;
	public Transform BombContent;
	public LineRenderer Line;
	public Transform ShipTrans;
	public GameObject LoginObject;
	public Button SettingButton;
	public Button PlayButton;
	public GameObject GamePlayObject;
	#endregion
	
	
	#region Private variables
	/// <summary>
	/// Filled from saved prefs in Start; the leaderboard uses it as the player's own nick.
	/// </summary>
	[HideInInspector]
	public string PlayerName;
	private BCHookController _hook;
	/// <summary>
	/// Fish keyed by FishId; AddFish ignores duplicate ids and RemoveFish ignores missing ones. It
	/// is created in OnPlayButtonClick, so those calls need the game started.
	/// </summary>
	private Dictionary<int, BCFish> _fishManager;
	/// <summary>
	/// Every spawned path, destroyed and emptied by ClearAll. It stays null until
	/// OnPlayButtonClick.
	/// </summary>
	private List<BCFishPath> _pathManager;
	private BCFishHookUIController UI;
	private float _originalSpawnTime;
	private float _bombOriginalSpawnTime;
	/// <summary>
	/// Cleared when a shot starts and set again in the hook's fish callback, so only one hook is
	/// out at a time.
	/// </summary>
	private bool _canShoot;
	/// <summary>
	/// Next fish id; reset to 1 on play and post-incremented per spawn, so ids start at 1.
	/// </summary>
	private int _fishCount;
	#endregion
	
	
	#region Mono functions
	void Start()
	{
		BCSound.Api.PlayMusic("Lobby");
		LoginObject.SetActive(true);
		GamePlayObject.SetActive(false);
		BCUtils.AddClickListener(SettingButton, "Fish Hook", OnSettingButtonClick);
		BCUtils.AddClickListener(PlayButton, "Fish Hook", OnPlayButtonClick);
		string tempPlayerName = PlayerPrefs.GetString("FishHook_Name");
		// With no saved name the name view is shown and PlayerName is not set here; otherwise the
		// saved name also becomes the model nick.
		if (string.IsNullOrEmpty(tempPlayerName))
		{
			BCObjectPool.Api.GetEffectAsync("FishHook_NameView", delegate (GameObject nameViewObject)
			{
				nameViewObject.transform.SetParent(transform, false);
				nameViewObject.transform.localScale = Vector3.one;
				nameViewObject.transform.localPosition = Vector3.zero;
				nameViewObject.SetActive(true);
				BCNameViewController nameView = nameViewObject.GetComponent<BCNameViewController>();
				nameView.Init(this);
			});
		}
		else
		{
			PlayerName = tempPlayerName;
			BCModel.Api.Player.InfoBase.Nick = tempPlayerName;
		}
	}

	void Update()
	{
		// Holding the button counts too, so a held press fires again as soon as the hook comes
		// back.
		if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
		{
			if (_canShoot && UI != null && _hook != null)
			{
				PointerEventData eventData = new PointerEventData(EventSystem.current);
				eventData.position = Input.mousePosition;
				List<RaycastResult> raycastResult = new List<RaycastResult>();
				EventSystem.current.RaycastAll(eventData, raycastResult);
				// Only the first raycast hit is checked: a press over anything on the UI or
				// Default layer, such as a button, fires no hook.
				if (raycastResult != null && raycastResult.Count > 0)
				{
					DebugX.Log(LayerMask.LayerToName(raycastResult[0].gameObject.layer));
					if (raycastResult[0].gameObject.layer == LayerMask.NameToLayer("UI") ||
					    raycastResult[0].gameObject.layer == LayerMask.NameToLayer("Default"))
					{
						return;
					}
				}

				// CheckGameOver also shows the game-over panel when the score is 0 or less.
				if (!UI.CheckGameOver())
				{
					_canShoot = false;
					Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					Vector3 hookPosition = _hook.transform.position;
					Vector3 dir = (mousePosition - hookPosition).normalized;
					// Angle in degrees from the hook to the pointer; a pointer straight below the
					// hook gives dir (0,-1) and angle -90.
					float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
					_hook.Shoot(angle, delegate (BCFish catchedFish)
					{
						_canShoot = true;
						if (catchedFish != null)
						{
							// Gold grows with the path's scale and is truncated by the int cast:
							// scale 42 gives 42/5-6 = 2.4, so 2 gold. A scale under 30 gives a
							// negative value, which AddPoint subtracts.
							float tempGold = (catchedFish.GetPathFish().transform.localScale.x / 5) - 6;
							BCObjectPool.Api.GetEffectAsync("BigFishFX", delegate (GameObject bigEffectGo) {
								bigEffectGo.transform.SetParent(transform, false);
								bigEffectGo.SetActive(true);
								BCBigFishFX bigFishFX = bigEffectGo.GetComponent<BCBigFishFX>();
								bigFishFX.Init((int)tempGold, transform.position, Vector3.zero);
								AddPoint((long)tempGold);
							});
							catchedFish.Destroy();
						}
						
					} ,
						delegate (GameObject bombObject)
						{
							// Int Random.Range excludes the maximum, so a bomb costs 51 to 100
							// points unless a shield absorbs it.
							int bombGold = UnityEngine.Random.Range(-100, -50);
							LosingPoint(bombGold, bombObject);
						});
				}
			}
		}
	}
	
	private void ClearAll()
	{
		Utils.ClearAllChild(BombContent);
		foreach (BCFishPath bcFishPath in _pathManager)
		{
			if (bcFishPath != null)
				bcFishPath.Destroy();
		}
		
		_pathManager.Clear();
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
	public void RemoveFish(BCFish bcFish)
	{
		if (_fishManager.ContainsKey(bcFish.FishId))
		{
			_fishManager.Remove(bcFish.FishId);
		}
	}
	
	/// <summary>
	/// Each run waits, spawns one fish, then starts a new copy of itself, so spawning never stops
	/// on its own. Gaps are 0.5 to 1 times SpawnTime; with a SpawnTime of 2 that is 1 to 2 seconds.
	/// </summary>
	public IEnumerator SpawnFishDemo(float delaySpawn)
	{
		yield return new WaitForSeconds(delaySpawn);
		int posZ = UnityEngine.Random.Range(BCConfig.Api.M_FishHookData.MinZ,
			BCConfig.Api.M_FishHookData.MaxZ);
		int posX = 0;
		// Fish enter at either the MinX or the MaxX edge with equal odds; Z and Y come from int
		// ranges that exclude MaxZ and MaxY.
		if (UnityEngine.Random.value < 0.5f)
		{
			posX = BCConfig.Api.M_FishHookData.MinX;
		}
		else
		{
			posX = BCConfig.Api.M_FishHookData.MaxX;
		}

		int posY = UnityEngine.Random.Range(BCConfig.Api.M_FishHookData.MinY,
			BCConfig.Api.M_FishHookData.MaxY);
		// Int Random.Range excludes the maximum, so it is one above the highest configured kind or
		// path, and only values between min and max count, not the listed entries themselves.
		int fishKind = UnityEngine.Random.Range(BCConfig.Api.M_FishHookData.FishKinds.Min(), BCConfig.Api.M_FishHookData.FishKinds.Max() + 1);
		int pathKind = UnityEngine.Random.Range(BCConfig.Api.M_FishHookData.FishPaths.Min(), BCConfig.Api.M_FishHookData.FishPaths.Max() + 1);

		Dictionary<string, object> fishDic = new Dictionary<string, object>();
		// These are the keys FishInfo.Parse reads; FishID takes the counter before it is
		// incremented.
		fishDic.Add("FishID", _fishCount++);
		fishDic.Add("PosZ", posZ);
		fishDic.Add("PathKind", pathKind);
		fishDic.Add("PosX", posX);
		fishDic.Add("PosY", posY);
		fishDic.Add("FishKind", fishKind);
		fishDic.Add("ItemID", 0);
		FishInfo info = new FishInfo().Parse(fishDic);
		InstanceFish(info);

		float spawnTime = UnityEngine.Random.Range(0.5f, 1f) * _originalSpawnTime;
		StartCoroutine(SpawnFishDemo(spawnTime));
	}
	
	void InstanceFish(FishInfo fishInfo, int fishDemoID = 0)
	{
		// The path kind as a string is both the config key and the pool name of the path prefab.
		string pathKind = fishInfo.PathKind + string.Empty;
		FishPathChild child = BCConfig.Api.M_FishPathData.GetFishPathFromKind(pathKind);
		Vector3 scale = Vector3.one * BCConfig.Api.M_ScalePath * UnityEngine.Random.Range(0.5f, 1.0f);
		// A fish starting at negative x gets -1 on a left path and 1 on a right path; zero or
		// positive x gives the reverse. A value of -1 turns the path 180 degrees on Y.
		int pathDirection = fishInfo.Pos.x < 0 ? child.IsLeft ? -1 : 1 : child.IsLeft ? 1 : -1;
		int autoFlipDirection = child.IsLeft ? -1 : 1;
		Vector3 angle = Vector3.zero;
		angle.y = pathDirection == -1 ? 180 : 0;
		// An id is filled only when a positive demo id is passed and the fish has none; the call
		// in SpawnFishDemo passes none.
		if (fishDemoID > 0 && fishInfo.FishId == 0)
		{
			fishInfo.FishId = fishDemoID;
		}

		// The pool callback runs later; it reads these locals, along with angle and pathDirection.
		Vector3 scaleTemp = scale;
		FishInfo fishInfoTemp = fishInfo;
		FishPathChild pathChildTemp = child;
		string pathKindTemp = pathKind;
		BCObjectPool.Api.GetPathAsync(fishInfo.PathKind + string.Empty, delegate (GameObject pathGo)
		{
			pathGo.transform.SetParent(FishContent, false);
			pathGo.transform.localScale = scaleTemp;
			pathGo.transform.localPosition = fishInfo.Pos;
			pathGo.transform.localRotation = Quaternion.Euler(angle);
			pathGo.SetActive(true);
			BCFishPath bcFishPath = pathGo.GetComponent<BCFishPath>();
			bcFishPath.InitFish(pathKindTemp, fishInfoTemp, pathChildTemp, false, false, pathDirection);
			// Added directly rather than through AddPathFish.
			_pathManager.Add(bcFishPath);
		});
	}
	
	/// <summary>
	/// Like SpawnFishDemo, this reschedules itself. Bombs appear at a random x from -640 to 639 and
	/// local y -400, then rise to local y 800 over 5 seconds before LeanTween destroys them. The
	/// next delay is 0.1 to 1 times BombSpawnTime.
	/// </summary>
	private IEnumerator InstanceBomb(float delaySpawn)
	{
		yield return new WaitForSeconds(delaySpawn);
		BCObjectPool.Api.GetEffectAsync("BombBubble", delegate (GameObject bombEffectGo)
		{
			bombEffectGo.transform.SetParent(BombContent, false);
			bombEffectGo.transform.localPosition = new Vector3(UnityEngine.Random.Range(-640, 640), -400, -200);
			bombEffectGo.SetActive(true);
			LeanTween.moveLocalY(bombEffectGo, 800, 5f).destroyOnComplete = true;
		});
		float randBombSpawnTime = UnityEngine.Random.Range(0.1f, 1f) * _bombOriginalSpawnTime;
		StartCoroutine(InstanceBomb(randBombSpawnTime));
	}
	
	public void AddFish(BCFish bcFish)
	{
		if (bcFish != null && !_fishManager.ContainsKey(bcFish.FishId))
		{
			_fishManager.Add(bcFish.FishId, bcFish);
		}
	}

	private void LoseHealth()
	{
		if (UI != null) UI.LoseHealth();
	}
	public void AddPoint(long point)
	{
		if (UI != null) UI.AddPoint(point);
	}
	public void AddBombPoint(int point)
	{
		if (UI != null) UI.AddBombPoint(point);
	}
	
	private void LosingPoint(long point, GameObject bombObject)
	{
		if (UI != null) UI.LosingPoint(point, bombObject);
	}
	#endregion
	
	
	#region Event handle
	/// <summary>
	/// Must run before shooting or spawning: it creates the collections that AddPathFish, AddFish
	/// and ClearAll use and resets the id counter.
	/// </summary>
	public void OnPlayButtonClick()
	{
		LoginObject.SetActive(false);
		GamePlayObject.SetActive(true);
		_canShoot = true;
		_fishCount = 1;
		_pathManager = new List<BCFishPath>();
		_fishManager = new Dictionary<int, BCFish>();
		_originalSpawnTime = BCConfig.Api.M_FishHookData.SpawnTime;
		_bombOriginalSpawnTime = BCConfig.Api.M_FishHookData.BombSpawnTime;
		
		//Ads
		BCModel.Api.AccountInfo.TotalAdViewToday = 0;
		BCConfig.Api.TotalAdViewToday = 3;
		BCModel.Api.AccountInfo.CountDownViewAd = 10;
		BCConfig.Api.AdCountDown = 10;
		
		// UI.Init calls the UI's Restart, which calls this controller's Restart and ClearAll, so
		// _pathManager must exist before this callback runs.
		BCObjectPool.Api.GetEffectAsync("FishHookUI", delegate (GameObject UIObject)
		{
			UIObject.transform.SetParent(transform, false);
			UIObject.transform.localPosition = new Vector3(0, 0, -2000);
			UIObject.SetActive(true);
			UI = UIObject.GetComponent<BCFishHookUIController>();
			UI.Init(this);
		});
		
		BCObjectPool.Api.GetEffectAsync("FishHook_Hook", delegate (GameObject HookObject)
		{
			HookObject.transform.SetParent(ShipTrans, false);
			HookObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(31, -109, 0);
			HookObject.SetActive(true);
			_hook = HookObject.GetComponent<BCHookController>();
			_hook.Init(ShipTrans, Line);
		});

		// The first fish spawns at once; the first bomb waits a random share of the bomb interval.
		StartCoroutine(SpawnFishDemo(0));
		float randBombSpawnTime = UnityEngine.Random.Range(0.1f, 1f) * _bombOriginalSpawnTime;
		StartCoroutine(InstanceBomb(randBombSpawnTime));
	}

	/// <summary>
	/// The settings view is parented to the game UI when it exists, and to this object otherwise,
	/// as on the login screen.
	/// </summary>
	public void OnSettingButtonClick()
	{
		BCObjectPool.Api.GetEffectAsync("FishHook_SettingView", delegate (GameObject settingViewObject)
		{
			if (UI != null)
			{
				settingViewObject.transform.SetParent(UI.transform, false);
			}
			else
			{
				settingViewObject.transform.SetParent(transform, false);
			}
			
			settingViewObject.transform.localPosition = new Vector3(0, 0, 200);
			settingViewObject.SetActive(true);
		});
	}

	/// <summary>
	/// Clears only bombs and paths; score and stars are reset by the UI's Restart, which is the
	/// caller that reaches this.
	/// </summary>
	public void Restart()
	{
		ClearAll();
	}

	private void Quit()
	{
		Application.Quit();
	}
	#endregion
}
}
