/*
 * Keeps the score, shield count and star health of the fishing game and shows them, saving score
 * and shields to PlayerPrefs under fishhook_point and fishhook_bomb. The game controller creates
 * this component and calls Init, then feeds it gold through AddPoint and bomb hits through
 * LosingPoint, and calls CheckGameOver before each shot. _targetPoint is the real score, and
 * _currentPoint trails it while the displayed number tweens. The menu, ad, shop and leaderboard
 * paths end in AddPoint, Restart, closing a panel or quitting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
public class BCFishHookUIController : MonoBehaviour {
    public Text2 PointTxt;
    public Button AddPointButton;
    public Text2 BombPointTxt;
    public Button AddBombPointButton;
    public List<GameObject> StarList;
    public Button BackButton;
    public Button SettingButton;
    public Button AdsButton;
    public Button LeaderBoardButton;
    public GameObject Fader;
    public GameObject MenuObject;
    public Text2 MenuTxt;
    public Button MenuLeftButton;
    public Text2 MenuLeftButtonTxt;
    public Button MenuRightButton;
    public Text2 MenuRightButtonTxt;
    public GameObject GameOverObject;
    public BCAdsController AdsController;
    public Button ViewAdsButton_GameOver;
    public Button BuyGoldButton_GameOver;
    public Button QuitButton_GameOver;
    
    /// <summary>
    /// Score as shown; it matches _targetPoint except while a tween runs, and takes its value when
    /// the tween completes.
    /// </summary>
    private long _currentPoint;
    /// <summary>
    /// Actual score, saved on every change and used for game-over checks and the leaderboard.
    /// </summary>
    private long _targetPoint;
    private int _currentBombPoint;
    /// <summary>
    /// Number of stars still lit; Restart sets it to StarList.Count.
    /// </summary>
    private int _currentHealth;
    
    private BCFishHookController _fishHook;

    /// <summary>
    /// Called once by the controller after the prefab loads. It closes the menu, binds the buttons,
    /// restarts, then loads or seeds the saved values.
    /// </summary>
    public void Init(BCFishHookController fishHook)
    {
        _fishHook = fishHook;
        OnResumeButtonClick();
        BCUtils.AddClickListener(BackButton, "Fish Hook", OnBackButtonClick);
        BCUtils.AddClickListener(SettingButton, "Fish Hook", fishHook.OnSettingButtonClick);
        BCUtils.AddClickListener(AdsButton, "Fish Hook", ShowAds);
        BCUtils.AddClickListener(LeaderBoardButton, "Fish Hook", ShowLeaderBoard);
        BCUtils.AddClickListener(AddPointButton, "Fish Hook", () => { ShowIAP(EnumChargeUnit.Gold); });
        BCUtils.AddClickListener(AddBombPointButton, "Fish Hook", () => { ShowIAP(EnumChargeUnit.Diamond); });
        BCUtils.AddClickListener(ViewAdsButton_GameOver, "Fish Hook - GameOver", ShowAds_GameOver);
        BCUtils.AddClickListener(BuyGoldButton_GameOver, "Fish Hook - GameOver", ShowIAP_GameOver);
        BCUtils.AddClickListener(QuitButton_GameOver, "Fish Hook - GameOver", OnQuitButtonClick);
        // Restart reloads the saved score and clears the board, then the saved values just below
        // set the score, or its first-run value.
        Restart();
        if (PlayerPrefs.HasKey("fishhook_point"))
        {
            int point = PlayerPrefs.GetInt("fishhook_point");
            _targetPoint = point;
            _currentPoint = point;
            PointTxt.text = Utils.ToMoneyFormat(_targetPoint);
        }
        else
        {
            // On a first run the score starts at 1000 and is saved.
            int point = 1000;
            _targetPoint = point;
            _currentPoint = point;
            PointTxt.text = Utils.ToMoneyFormat(_targetPoint);
            SavePoint(_currentPoint);
        }
        
        if (PlayerPrefs.HasKey("fishhook_bomb"))
        {
            int point = PlayerPrefs.GetInt("fishhook_bomb");
            _currentBombPoint = point;
            BombPointTxt.text = _currentBombPoint.ToString();
        }
        else
        {
            // On a first run the player gets 3 shields, which are saved.
            int point = 3;
            _currentBombPoint = point;
            BombPointTxt.text = _currentBombPoint.ToString();
            SaveBombPoint(_currentBombPoint);
        }
    }

    private void SavePoint(long point)
    {
        // PlayerPrefs stores ints, so the long score is cast down.
        PlayerPrefs.SetInt("fishhook_point", (int)point);
        PlayerPrefs.Save();
    }
    
    private void SaveBombPoint(int point)
    {
        PlayerPrefs.SetInt("fishhook_bomb", point);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Adds a signed amount to the target score. From 1000 with point +50, the target becomes 1050
    /// and the text tweens from 1000 to 1050 over one second. A second call before that tween ends
    /// starts another tween from the unchanged _currentPoint.
    /// </summary>
    public void AddPoint(long point)
    {
        _targetPoint += point;
        // Reaching or passing zero sets both values to 0 and shows the game-over panel; since they
        // are then equal, the else branch below just writes 0.
        if (_targetPoint <= 0)
        {
            _targetPoint = 0;
            _currentPoint = 0;
            ShowGameOverMenu(true);
        }
        // A tween runs only when the shown value lies on the side the change came from; otherwise
        // the shown value snaps to the target.
        if ((_currentPoint < _targetPoint && point > 0) ||
            (_currentPoint > _targetPoint && point < 0))
        {
            LeanTween.value(
                    (float) _currentPoint,
                    (float) _targetPoint,
                    1f)
                .setOnUpdate(delegate (float val) { PointTxt.text = Utils.ToMoneyFormat((int)val); })
                .setOnComplete(delegate (object val)
                {
                    _currentPoint = _targetPoint;
                    PointTxt.text = Utils.ToMoneyFormat((int)_currentPoint);
                });
        }
        else
        {
            _currentPoint = _targetPoint;
            if (PointTxt != null && PointTxt.text != null)
            {
                PointTxt.text = Utils.ToMoneyFormat(_currentPoint);
            }
        }
        // The target is saved at once, before any tween finishes.
        SavePoint(_targetPoint);
    }
    
    /// <summary>
    /// Shield count is clamped at 0 and saved, as in LosingPoint.
    /// </summary>
    public void AddBombPoint(int point)
    {
        _currentBombPoint += point;
        if (_currentBombPoint < 0)
        {
            _currentBombPoint = 0;
        }
        BombPointTxt.text = _currentBombPoint.ToString();
        SaveBombPoint(_currentBombPoint);
    }

    /// <summary>
    /// With a shield, one shield is spent, the bomb becomes an opening effect and no points are
    /// lost. Without one, the bomb explodes, a floating text shows the amount, and AddPoint applies
    /// the loss, which can end the game.
    /// </summary>
    public void LosingPoint(long point, GameObject bombObject)
    {
        if (_currentBombPoint > 0)
        {
            BCObjectPool.Api.GetEffectAsync("gift_open", delegate (GameObject bombEffectGo)
            {
                bombEffectGo.transform.SetParent(_fishHook.BombContent, false);
                // In this branch the bomb is destroyed only inside the callback, after its
                // position has been copied.
                bombEffectGo.transform.position = bombObject.transform.position;
                bombEffectGo.SetActive(true);
                Destroy(bombObject);
                Destroy(bombEffectGo, 3);
            });
            _currentBombPoint -= 1;
            BombPointTxt.text = _currentBombPoint.ToString();
            SaveBombPoint(_currentBombPoint);
        }
        else
        {
            // The bomb is destroyed before the pooled effects arrive, so its position is kept
            // first.
            var tempPos = bombObject.transform.position;
            Destroy(bombObject);
			
            BCObjectPool.Api.GetEffectAsync("s_bomb", delegate (GameObject bombEffectGo)
            {
                bombEffectGo.transform.SetParent(_fishHook.BombContent, false);
                bombEffectGo.transform.position = tempPos;
                bombEffectGo.SetActive(true);
                Destroy(bombEffectGo, 3);
            });
            
            BCObjectPool.Api.GetEffectAsync("CoinTextContainer", delegate (GameObject coinEffectGo)
            {
                coinEffectGo.transform.SetParent(transform, false);
                coinEffectGo.transform.position = new Vector3(tempPos.x, tempPos.y, -500);
                coinEffectGo.SetActive(true);
                var view = coinEffectGo.transform.Find("CoinText").GetComponent<Text>();
                view.text = point.ToString();
                Destroy(coinEffectGo, 3);
            });
            AddPoint(point);
        }
    }

    public void LoseHealth()
    {
        // _currentHealth starts at the star count after Restart, so each call hides one star and
        // the last one ends the game.
        _currentHealth -= 1;
        for (int i = 0; i < StarList.Count; i++)
        {
            // Stars below the health count stay lit: with 3 stars and health dropping from 3 to 2,
            // stars 0 and 1 stay on and star 2 turns off.
            if (i < _currentHealth)
            {
                StarList[i].SetActive(true);
            }
            else
            {
                StarList[i].SetActive(false);
            }
        }

        // At zero health the end menu shows the score and offers replay or quit.
        if (_currentHealth <= 0)
        {
            ShowMenu(MenuType.End, _targetPoint);
        }
    }

    public void ShowGameOverMenu(bool isActive)
    {
        GameOverObject.SetActive(isActive);
    }

    public void ShowAds_GameOver()
    {
        ShowAds();
    }

    public void ShowAds()
    {
        // The reward runs only when the ads controller calls back: 100 to 199 points, one more
        // view counted today, the countdown reset and the game-over panel closed.
        AdsController.ShowAds(delegate ()
        {
            int point = Random.Range(100, 200);
            AddPoint(point);
            if (BCViewHelper.Api != null)
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_ADS_FINISHED"));
            }

            BCModel.Api.AccountInfo.TotalAdViewToday += 1;
            BCModel.Api.AccountInfo.CountDownViewAd = 0;
            ShowGameOverMenu(false);
        });
    }

    public void ShowIAP_GameOver()
    {
        ShowIAP(EnumChargeUnit.Gold);
    }
    
    /// <summary>
    /// One shop view serves both gold and diamonds, chosen by chargeUnit, and receives this
    /// controller. The fader stays on until the shop's close callback.
    /// </summary>
    public void ShowIAP(EnumChargeUnit chargeUnit)
    {
        BCObjectPool.Api.GetEffectAsync("FishHook_GemView", delegate (GameObject iapObject)
        {
            Fader.SetActive(true);
            ShowGameOverMenu(false);
            iapObject.transform.SetParent(transform);
            iapObject.transform.localPosition = Vector3.zero;
            iapObject.SetActive(true);
            gemiapview shopView = iapObject.GetComponent<gemiapview>();
            shopView.InitLocal(BCConfig.Api.M_FishHookData.IAPData,
                chargeUnit,
                this,
                delegate ()
                {
                    Fader.SetActive(false);
                });
        });
    }
    
    public void ShowLeaderBoard()
    {
        BCObjectPool.Api.GetEffectAsync("FishHook_LeaderboardView", delegate (GameObject leaderBoardObject)
        {
            Fader.SetActive(true);
            leaderBoardObject.transform.SetParent(transform);
            leaderBoardObject.transform.localPosition = Vector3.zero;
            leaderBoardObject.SetActive(true);
            BCLeaderboardView leaderboardView = leaderBoardObject.GetComponent<BCLeaderboardView>();
            List<int> ids = new List<int>()
            {
                0, 2, 3
            };
            LeaderboardGroupData leaderboardGroupData = new LeaderboardGroupData(BCConfig.Api.M_FishHookData.LeaderBoardData)
            {
                IsUpdatedData = true,
                Type = EnumLeaderboardType.Gold
            };
            // The player's own row shows the saved name and the target score cast to int.
            leaderboardGroupData.Mine.Player.Nick = _fishHook.PlayerName;
            leaderboardGroupData.Mine.Value = (int)_targetPoint;
            leaderboardView.Init(leaderboardGroupData, ids,
                delegate ()
                {
                    Fader.SetActive(false);
                });
        });
    }

    /// <summary>
    /// A score of 0 or less blocks the shot and shows the game-over panel.
    /// </summary>
    public bool CheckGameOver()
    {
        if (_targetPoint <= 0)
        {
            ShowGameOverMenu(true);
            return true;
        }
        return false;
    }

    public void Restart()
    {
        Fader.SetActive(false);
        // Unity's GetInt returns 0 for a missing key, so on the first Init this is 0 until the
        // seeded 1000 replaces it.
        _targetPoint = PlayerPrefs.GetInt("fishhook_point");
        _currentPoint = _targetPoint;
        PointTxt.text = Utils.ToMoneyFormat(_targetPoint);
        _currentHealth = StarList.Count;
        foreach (var star in StarList)
        {
            star.SetActive(true);
        }
        
        // This also clears the controller's bombs and paths, so a replay starts on an empty board.
        _fishHook.Restart();
    }
    
    public void OnBackButtonClick()
    {
        ShowMenu(MenuType.Quit);
    }
    
    /// <summary>
    /// One panel serves both menus, and point is shown only for End. Click listeners are added
    /// again each time the menu is shown.
    /// </summary>
    private void ShowMenu(MenuType type, long point = 0)
    {
        MenuObject.SetActive(true);
        switch (type)
        {
            case MenuType.Quit:
                MenuTxt.SetLocalize("UI_GUI_QUIT_CONFIRM");
                MenuLeftButtonTxt.SetLocalize("ID_GUI_CANCEL_LOWER");
                BCUtils.AddClickListener(MenuLeftButton, "Fish Hook", OnResumeButtonClick);
			
                MenuRightButtonTxt.SetLocalize("ID_GUI_PK_ROOM_QUIT");
                BCUtils.AddClickListener(MenuRightButton, "Fish Hook", OnQuitButtonClick);
                break;
            case MenuType.End:
                MenuTxt.SetLocalize("ID_GUI_FISHHOOK_END", new string[] { point.ToString() });
                MenuLeftButtonTxt.SetLocalize("ID_GUI_REPLAY");
                BCUtils.AddClickListener(MenuLeftButton, "Fish Hook", OnReplayButtonClick);
			
                MenuRightButtonTxt.SetLocalize("ID_GUI_PK_ROOM_QUIT");
                BCUtils.AddClickListener(MenuRightButton, "Fish Hook", OnQuitButtonClick);
                break;
        }
    }

    public void OnReplayButtonClick()
    {
        MenuObject.SetActive(false);
        Restart();
    }
    
    /// <summary>
    /// Quits the whole application, whether called from the menu or the game-over panel.
    /// </summary>
    public void OnQuitButtonClick()
    {
        Application.Quit();
    }

    public void OnResumeButtonClick()
    {
        MenuObject.SetActive(false);
    }
}
}
