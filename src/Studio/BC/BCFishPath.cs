/*
 * Drives one group of fish along a baked path animation. An Init method sets the clip time from
 * the fish's birth time, registers the path with whichever battle controller is active, and
 * asynchronously spawns a fish under each bone. Update advances its own clock in clip seconds
 * alongside the animation; at the clip's end it loops lobby paths or unregisters and recycles the
 * rest. Pause, SetFun, SetSpeed and Disapear change the clock and animation speed together, and
 * fish report back through RemoveFish so the path recycles itself once its last fish is gone.
 */
using System.Collections.Generic;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
  public class BCFishPath : MonoBehaviour
  {
    #region values
    public const string ANIMATION_NAME = "Take 001";

    public FISH_PATH_STATE CurrentPathState;
    public PATH_KIND PathKind;
    public List<Transform> ListBone;
    public FishPathChild PathData;

    private Animation _animation;
    /// <summary>
    /// Clip time in seconds, advanced at the same speed as the animation state so that pausing can
    /// save it and resuming can seek back to it.
    /// </summary>
    private float _currentTime = 0;
    private float _maxTime;
    private float _speed = 1;
    private List<BCFish> _fishList;
    private bool _isPause = false;
    private bool _isDisapear = false;
    private float _currentTimeAnim;

    /// <summary>
    /// Real time of the previous Update; null makes the next frame start a fresh measurement, as
    /// after Destroy.
    /// </summary>
    private float? _lastTime = null;
    public string _pathKind;
    private bool _isDestroy;
    private float _speedDefault;
    /// <summary>
    /// Fun animation names still pending for this run; each is removed the first time it plays.
    /// </summary>
    private List<string> _evetList;
    #endregion

    private void Update()
    {
      if (_isDestroy)
        return;

      if (PathData == null)
        return;

      // While paused the clock stands still but _lastTime keeps moving, so the paused span is not
      // counted as elapsed time on resume.
      if (_isPause)
      {
        _lastTime = Time.realtimeSinceStartup;
        return;
      }

      if (_lastTime.HasValue == false)
      {
        _lastTime = Time.realtimeSinceStartup;
      }

      var timeBetween = Time.realtimeSinceStartup - _lastTime.Value;
      var expectedCurrentTime = _currentTime + timeBetween * _speed;

      // On normal frames the clock advances by scaled deltaTime.
      _currentTime += Time.deltaTime * _speed;
      _lastTime = Time.realtimeSinceStartup;

      // If more than five real seconds pass between frames, the clock jumps to where real time
      // says it should be and the animation is reseated there. For example, a 10 s gap at speed
      // 1.5 moves it 15 s ahead.
      if (timeBetween > 5f)
      {
        _currentTime = expectedCurrentTime;
        _animation[ANIMATION_NAME].time = _currentTime;
      }

      // At the clip's end, lobby paths restart from zero; any other kind is unregistered from the
      // active controller and recycled.
      if (_currentTime >= _maxTime)
      {
        if (PathKind == PATH_KIND.LOBBY)
        {
          _currentTime = 0;
          _animation[ANIMATION_NAME].time = 0;
          _animation.Play(ANIMATION_NAME);
        }
        else
        {
          if (BCConfig.Api.AllBattleGameState() && BCBattleController.Api != null)
          {
            BCBattleController.Api.RemovePathFish(this);
          }
          else if (BCConfig.Api.DemoGameState() && DemoBattleController.Api != null)
          {
            DemoBattleController.Api.RemovePathFish(this);
          }
          
          Destroy();
        }

        return;
      }
    }

    public void InitFish(string pathKind, FishInfo fishInfo, FishPathChild pathData, bool hasFlip, bool isTopFlipView = false, int pathDirection = 1)
    {
      // Each init rewrites all run state because Destroy returns the object to a pool, from which
      // it may be handed out again.
      _animation = GetComponent<Animation>();

      _maxTime = _animation[ANIMATION_NAME].length;
      // Birth time is how far along the path the fish already is, so a late spawn starts mid-clip.
      _currentTime = fishInfo.BirthTime;
      _speedDefault = BCCache.Api.DataConfig.GetFishSpeed(fishInfo.FishKind);
      _speed = _speedDefault;
      _animation[ANIMATION_NAME].speed = _speedDefault;
      _animation[ANIMATION_NAME].time = fishInfo.BirthTime;
      _animation.Play(ANIMATION_NAME);
      PathData = pathData;
      _fishList = new List<BCFish>();
      _isDestroy = false;
      _pathKind = pathKind;

      AddFunEvent(pathData.FunList);
      CurrentPathState = FISH_PATH_STATE.SWIM;
      PathKind = PATH_KIND.FISH;

      // A fish born five or more seconds in is recycled at once, without being registered or
      // drawn.
      if (_currentTime >= 5)
      {
        Destroy();
        return;
      }

      // At most one controller gets the path: the battle controller in battle states or the demo
      // one in demo state. With neither, the path still animates but is not tracked.
      if (BCConfig.Api.AllBattleGameState() && BCBattleController.Api != null)
      {
        BCBattleController.Api.AddPathFish(this);
      }
      else if (BCConfig.Api.DemoGameState() && DemoBattleController.Api != null)
      {
        DemoBattleController.Api.AddPathFish(this);
      }

      // A single fish rides the first bone, and a path with no bones draws nothing.
      if (ListBone.Count > 0)
        DrawFish(fishInfo, ListBone[0], _speed, hasFlip, false, isTopFlipView, pathDirection);
    }

    public void InitParadeFish(string pathKind, ParadeFishRealTimeInfo paradeFishInfo, FishPathChild pathData,
      bool hasFlip, bool isTopFlipView)
    {
      _isDestroy = false;
      _fishList = new List<BCFish>();
      _animation = GetComponent<Animation>();

      _maxTime = _animation[ANIMATION_NAME].length;
      _currentTime = paradeFishInfo.BirthTime;
      // The whole parade moves at the speed of its first fish's kind.
      _speedDefault = BCCache.Api.DataConfig.GetFishSpeed(paradeFishInfo.ListFish[0].FishKind);
      _speed = _speedDefault;

      _animation[ANIMATION_NAME].speed = _speedDefault;
      _animation[ANIMATION_NAME].time = paradeFishInfo.BirthTime;
      _animation.Play(ANIMATION_NAME);
      PathData = pathData;
      _pathKind = pathKind;
      AddFunEvent(pathData.FunList);
      CurrentPathState = FISH_PATH_STATE.SWIM;
      PathKind = PATH_KIND.PARADE_FISH;

      // A parade is dropped only when its birth time is at or past the clip's end.
      if (_currentTime >= _maxTime)
      {
        DebugX.LogError("max time path:: " + pathKind);
        Destroy();
        return;
      }
      
      if (BCConfig.Api.AllBattleGameState() && BCBattleController.Api != null)
      {
        BCBattleController.Api.AddPathFish(this);
      }
      else if (BCConfig.Api.DemoGameState() && DemoBattleController.Api != null)
      {
        DemoBattleController.Api.AddPathFish(this);
      }

      var count = ListBone.Count;
      // Fish map to bones by index. Fish beyond the bone count are dropped, and an entry with
      // FishId -1 leaves its bone empty; for example, ids [4, -1, 7] fill bones 0 and 2.
      for(var i = 0; i < paradeFishInfo.ListFish.Count; i++)
      {
        if (i >= count)
          break;
        var fishId = paradeFishInfo.ListFish[i].FishId;
        if (fishId == -1)
          continue;
        DrawFish(paradeFishInfo.ListFish[i], ListBone[i], _speed, hasFlip, true, isTopFlipView);
      }
    }

    public void InitBossFish(string pathKind, BossFishInfo bossFishInfo, FishPathChild pathData, bool hasFlip,
      bool isTopFlipView = false)
    {
      _animation = GetComponent<Animation>();
      _maxTime = _animation[ANIMATION_NAME].length;
      _currentTime = bossFishInfo.BirthTime;
      _speedDefault = BCCache.Api.DataConfig.GetFishSpeed(bossFishInfo.FishKind);
      _speed = _speedDefault;
      _animation[ANIMATION_NAME].speed = _speedDefault;
      _animation[ANIMATION_NAME].time = bossFishInfo.BirthTime;
      _animation.Play(ANIMATION_NAME);

      CurrentPathState = FISH_PATH_STATE.SWIM;
      PathKind = PATH_KIND.BOSS;
      AddFunEvent(pathData.FunList);
      PathData = pathData;
      _fishList = new List<BCFish>();
      _isDestroy = false;
      _pathKind = pathKind;
      if (_currentTime >= _maxTime)
      {
        Destroy();
        return;
      }

      // Boss paths register only with the battle controller, never with the demo one.
      if (BCBattleController.Api != null)
      {
        BCBattleController.Api.AddPathFish(this);
      }

      if (ListBone.Count > 0)
        DrawBossFish(bossFishInfo, ListBone[0], _speed, PathData.IsSpecial, hasFlip, isTopFlipView);
    }

    public void PlayFun(string funName)
    {
      // Reached through the animation events added in AddFunEvent. Names not in _evetList are
      // ignored, and removing a name after it plays means it fires once per init, even if a lobby
      // loop passes its event again.
      if (_evetList.Contains(funName))
      {
        foreach (var fish in _fishList)
        {
          fish.PlayFun(funName);
        }

        _evetList.Remove(funName);
      }
    }

    public void Destroy()
    {
      // Setting _isDestroy first stops Update at once and turns RemoveFish into a no-op. A fish
      // that reports back while this loop destroys it therefore cannot change _fishList during
      // enumeration.
      _isDestroy = true;
      PathData = null;
      _currentTimeAnim = 0;
      _maxTime = 0;
      CurrentPathState = FISH_PATH_STATE.NONE;
      PathKind = PATH_KIND.NONE;

      foreach (var fish in _fishList)
      {
        fish.Destroy();
      }

      _fishList.Clear();

      // Clock, pause and speed go back to their defaults so the pooled object starts clean on its
      // next init.
      _lastTime = null;
      _isDisapear = false;
      _isPause = false;
      _speed = 1;
      _animation[ANIMATION_NAME].speed = _speed;
      _animation[ANIMATION_NAME].time = 0;
      _animation.Stop();

      // The path is pushed back under the kind string given at init.
      BCObjectPool.Api.PushPath(_pathKind, gameObject);
    }

    public void Disapear()
    {
      // Runs once per life: it sets the clock and animation speed to 5 and tells each spawned fish
      // to disappear.
      if (_isDisapear == false)
      {
        _isDisapear = true;
        _speed = 5;
        _animation[ANIMATION_NAME].speed = 5;
        foreach (var fish in _fishList)
        {
          fish.Disappear();
        }
      }
    }

    public void SetFun(bool hasFun)
    {
      // Entering fun mode freezes the clock like Pause and saves the clip time. Leaving it seeks
      // back to that time and clears the pause flag, whatever set it.
      if (hasFun)
      {
        CurrentPathState = FISH_PATH_STATE.FUN;
        _isPause = true;
        _currentTimeAnim = _currentTime;
        _animation.Stop();
      }
      else
      {
        CurrentPathState = FISH_PATH_STATE.SWIM;
        _animation[ANIMATION_NAME].time = _currentTimeAnim;
        _animation.Play();
        _isPause = false;
      }
    }

    public void Pause()
    {
      // A second Pause keeps the first saved time, and the state is marked SKILL.
      if (_isPause == false)
      {
        CurrentPathState = FISH_PATH_STATE.SKILL;
        _isPause = true;
        _currentTimeAnim = _currentTime;
        _animation.Stop();
      }
    }

    public void Resume()
    {
      if (_isPause)
      {
        CurrentPathState = FISH_PATH_STATE.SWIM;
        // The animation is seeked back to the saved time before playing, because Stop rewinds the
        // animation state.
        _animation[ANIMATION_NAME].time = _currentTimeAnim;
        _animation.Play();
        _isPause = false;
      }
    }

    public void SetSpeed(float speed)
    {
      CurrentPathState = FISH_PATH_STATE.SKILL;

      // Clock and animation change together, so _currentTime stays in clip seconds.
      _speed = speed;
      _animation[ANIMATION_NAME].speed = speed;
    }

    public void ResetSpeed()
    {
      var hasSkillFish = false;
      // For a parade, the altered speed stays while any of its fish is still in the SKILL state;
      // other kinds return at once to the speed from config.
      if (PathKind == PATH_KIND.PARADE_FISH)
      {
        foreach (var item in _fishList)
        {
          if (item.CurrentState == FISH_STATE.SKILL)
          {
            hasSkillFish = true;
            break;
          }
        }
      }
      if (hasSkillFish == false)
      {
        CurrentPathState = FISH_PATH_STATE.SWIM;

        _speed = _speedDefault;
        _animation[ANIMATION_NAME].speed = _speed;
      }
    }

    public void RemoveFish(BCFish bcFish)
    {
      if (_isDestroy)
        return;
      if (_fishList != null && _fishList.Contains(bcFish))
      {
        _fishList.Remove(bcFish);
        // When the last fish leaves, the path recycles itself even before the clip ends.
        if (_fishList.Count == 0)
        {
          Destroy();
        }
      }
    }

    /// <summary>
    /// Events are set on the shared clip asset, so every path using this clip receives them. Each
    /// init replaces them, so they do not pile up on a reused path.
    /// </summary>
    void AddFunEvent(List<FrameInfo> listFunList)
    {
      _evetList = new List<string>();
      _animation[ANIMATION_NAME].clip.events = new AnimationEvent[0];
      if (listFunList == null)
      {
        return;
      }

      foreach (var custom in listFunList)
      {
        AnimationEvent animationEvent = new AnimationEvent();
        animationEvent.time = custom.Start;
        // The function name matches PlayFun, so Unity calls it on this GameObject when playback
        // passes custom.Start and passes in the fun name.
        animationEvent.functionName = "PlayFun";
        animationEvent.stringParameter = custom.AnimName;
        _animation[ANIMATION_NAME].clip.AddEvent(animationEvent);
        _evetList.Add(custom.AnimName);
      }
    }

    private void DrawFish(FishInfo fishInfo, Transform parent, float speed, bool hasFlip, bool isScaleDistance = false, bool isTopFlipView = false, int pathDirection = 1)
    {
      // The asset key is the numeric kind as text, or else FishKindStr, and a wiki entry's Asset3D
      // overrides both; for example, kind 12 without a wiki entry loads "12".
      string url = string.Empty;
      if (fishInfo.FishKind != 0)
        url = fishInfo.FishKind.ToString();
      else if (!string.IsNullOrEmpty(fishInfo.FishKindStr))
        url = fishInfo.FishKindStr;
      
      if (BCCache.Api.DataConfig.FishWiki.ContainsKey(fishInfo.FishKind))
      {
        url = BCCache.Api.DataConfig.FishWiki[fishInfo.FishKind].Asset3D;
      }

      var fishInfoTemp = fishInfo;
      var parentTemp = parent;
      var speedTemp = speed;

      // The fish loads asynchronously, so it joins _fishList and the controller only in this
      // callback. Until then RemoveFish and Disapear do not see it.
      BCObjectPool.Api.GetFishAsync(url, (fishGo) =>
      {
        fishGo.name = fishInfoTemp.FishId + "";
        fishGo.transform.SetParent(parentTemp, false);
        fishGo.transform.localPosition = Vector3.zero;
        fishGo.transform.localEulerAngles = Vector3.zero;
        var scale = BCCache.Api.DataConfig.GetFishScale(fishInfoTemp.FishKind, true);
        fishGo.transform.localScale = new Vector3(scale, scale, scale);
        fishGo.transform.localRotation = Quaternion.identity;
        fishGo.transform.localRotation = Quaternion.Euler(hasFlip ? 180 : 0, 0, 0);
        fishGo.SetActive(true);

        // A pooled object may already carry BCNFish, so the component is added only when absent.
        var fish = fishGo.GetComponent<BCNFish>();
        if (fish == null)
        {
          fish = fishGo.AddComponent<BCNFish>();
        }

        fish.SetPathFish(this);
        fish.Init(fishInfoTemp, speedTemp, isScaleDistance);

        _fishList.Add(fish);
        
        if (BCConfig.Api.AllBattleGameState() && BCBattleController.Api != null)
        {
          BCBattleController.Api.AddFish(fish);
        }
        else if (BCConfig.Api.DemoGameState() && DemoBattleController.Api != null)
        {
          DemoBattleController.Api.AddFish(fish);
        }

        DrawSpecialFish(fishGo, fishInfoTemp);

        DebugX.Log("Complete Spawn Fish with ID: " + fish.FishId);
      });
    }

    private void DrawBossFish(BossFishInfo bossFishInfo, Transform parent, float speed, bool isSpecial, bool hasFlip, bool isTopFlipView = false)
    {
      // Bosses load the gold variant of their wiki asset.
      var url = BCCache.Api.DataConfig.FishWiki[bossFishInfo.FishKind].Asset3D + "_gold";
      var bossFishInfoTemp = bossFishInfo;
      var speedTemp = speed;
      var isSpecialTemp = isSpecial;

      BCObjectPool.Api.GetFishAsync(url, (fishGo) =>
      {
        fishGo.name = bossFishInfoTemp.FishId + "";
        fishGo.transform.SetParent(parent, false);
        fishGo.transform.localPosition = Vector3.zero;
        var scale = BCCache.Api.DataConfig.GetFishScale(bossFishInfoTemp.FishKind, true);
        fishGo.transform.localScale = new Vector3(scale, scale, scale);
        fishGo.transform.localRotation = Quaternion.Euler(hasFlip ? 180 : 0, 0, 0);
        fishGo.SetActive(true);

        var fish = fishGo.GetComponent<BCBFish>();
        if (fish == null)
        {
          fish = fishGo.AddComponent<BCBFish>();
        }

        fish.SetPathFish(this);
        fish.Init(bossFishInfoTemp, speedTemp, isSpecialTemp);
        fish.PlaySwim();

        _fishList.Add(fish);
        if (BCBattleController.Api != null)
        {
          BCBattleController.Api.AddFish(fish);
        }
      });
    }

    /// <summary>
    /// Adds a badge over the fish. An item takes priority over a mini-game, and both take priority
    /// over the group type. Returns false only for a group type that is not listed, or a kind with
    /// no wiki entry.
    /// </summary>
    bool DrawSpecialFish(GameObject go, FishInfo data)
    {
      // foundSpecialFish stays null for a kind without a wiki entry, which falls to the default
      // case below.
      BCCache.Api.DataConfig.FishWiki.TryGetValue(data.FishKind, out var foundSpecialFish);
      //is has special type (ITEM)
      if (data.ItemId != 0)
      {
        var goTemp = go;
        var dataTemp = data;

        // The badge is built in a callback after the prefab loads, so this method returns true
        // before the badge exists.
        BCCache.Api.GetEffectPrefabAsync("ItemBubble", (itemForFish) =>
        {
          if (itemForFish != null)
          {
            var itemUI = Object.Instantiate(itemForFish).GetComponent<BCSpecialFishItemView>();
            itemUI.transform.SetParent(goTemp.transform, false);
            itemUI.SetData(go, dataTemp.ItemId, (EnumItemType) dataTemp.ItemType);
          }
        });

        return true;
      }

      if (data.FishGameId != 0)
      {
        var goTemp = go;

        BCCache.Api.GetEffectPrefabAsync("ItemBubble", (itemForFish) =>
        {
          if (itemForFish != null)
          {
            var itemUI = Object.Instantiate(itemForFish).GetComponent<BCSpecialFishItemView>();
            itemUI.transform.SetParent(goTemp.transform, false);
            itemUI.SetData(go, (FishGameType) data.FishGameId);
          }
        });

        return true;
      }

      switch (foundSpecialFish?.GroupType)
      {
        //IsKing
        case EnumFishGroupType.King:
          var goTemp = go;

          BCCache.Api.GetEffectPrefabAsync("Crown", (crown) =>
          {
            // The crown goes on the bone at CrownPath, using the configured scale, position and
            // rotation; if that bone is missing, no crown is shown.
            var animationData = BCCache.Api.DataConfig.FishAnimations[foundSpecialFish.FishAnimationId];
            if (crown != null && animationData != null)
            {
              var bone = goTemp.transform.Find(animationData.CrownPath);
              if (bone != null)
              {
                crown = Object.Instantiate(crown);
                crown.transform.SetParent(bone, false);
                crown.transform.localScale = animationData.CrownScale;
                crown.transform.localPosition = animationData.CrownPos;
                crown.transform.localEulerAngles = animationData.CrownRotation;
              }
            }
          });

          break;
        // These group types add nothing here but still count as handled and return true.
        case EnumFishGroupType.Bomb:
          //IsBomb
          break;
        case EnumFishGroupType.BlackHole:
          //IsBlackHole
          break;
        case EnumFishGroupType.Lighting:
          //IsLightning
          break;
        case EnumFishGroupType.Wheel:
          //IsWheel
          break;
        default:
          return false;
      }

      return true;
    }
  }
}
