/*
 * Runs a timed three-choice popup game against the server. SetData resets all state, starts the
 * countdown, wires the buttons and scales the view in. A click goes to Play, which locks the
 * buttons and starts ShowResult. ShowResult sets _isAnimatingServerImage so that Update cycles the
 * server sprite, then sends FishGamePlay. The response stores the server's pick in _oneTwoThreeID
 * for Update to show, updates the gold, and starts either Reset for another round or Quit. Quit
 * sends FishGameQuit with the current gold, flies a gold effect when it is positive, scales out
 * and hides the popup. The countdown in Update can also start Quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class OneTwoThreeView : MonoBehaviour
    {
        [Header("Title Image")]
        public ImageUIHelper TitleImage;
        [Header("TimeDuration")]
        public Text2 TimeDurationtxt;
        [Header("TimesPlay")]
        public Text2 TimesPlaytxt;
        [Header("CatchFish")]
        public Text2 CatchFishGoldtxt;
        [Header("Reward")]
        public Text2 RewardGoldtxt;
        [Header("Current")]
        public Text2 CurrentGoldtxt;
        [Header("Server Image")]
        public ImageUIHelper ServerSelectedImage;
        public ImageUIHelper ServerWaitingImage;
        public GameObject VSObject;
        [Header("Player Image")]
        public ImageUIHelper PlayerSelectedImage;
        public ImageUIHelper PlayerWaitingImage;
        [Header("Button")]
        public Button ScissorsButton;
        public GameObject ScissorButtonEffect;
        public Button HammerButton;
        public GameObject HammerButtonEffect;
        public Button BagButton;
        public GameObject BagButtonEffect;
        [Header("Result FX")]
        public GameObject[] ResultFXObjects;
        [Header("Quit")]
        public Button QuitButton;

        /// <summary>
        /// Index 0 is null, so only the cast choice values 1 to 3 and _animatingServerImageCounter
        /// values 1 to 3 select a sprite.
        /// </summary>
        private string[] asset2dArray;
        /// <summary>
        /// Each temp value is the gold currently shown in its text. Reset tweens the text from the
        /// temp value up to the real value, then copies the real value into the temp value.
        /// </summary>
        private long _currentTempGold = 0;
        private long _currentGold = 0;
        private long _prizeTempGold = 0;
        private long _prizeGold = 0;
        /// <summary>
        /// Seconds between server sprite swaps. The same tick also decides when a received server
        /// pick is shown.
        /// </summary>
        private float _animatingServerImageTimeCounterThreshHold = 0.25f;
        private bool _isAnimatingServerImage = false;
        private int _animatingServerImageCounter = 0;
        private float _animatingServerImageTimeCounter = 0;
        private float _timeDurationCounter = 0;
        private bool _isQuit = false;
        /// <summary>
        /// The server's pick from the last response. A nonzero value means it is waiting to be
        /// shown: Update shows it once and sets it back to 0.
        /// </summary>
        private int _oneTwoThreeID = 0;
        /// <summary>
        /// The same value is used for the scale tweens and for the Hide delay, so the popup is
        /// hidden only after it has scaled out.
        /// </summary>
        private float _delayFade = 0.25f;

        public void SetData(long currentGold, long prizeGold)
        {
            asset2dArray = new string[] {null,
                "123_keo",
                "123_bua",
                "123_bao"};

            if (BCConfig.Api.M_Language == "vn")
            { TitleImage.SetSprite("text_oantuti", false); }
            else
            { TitleImage.SetSprite("text_oantuti_eng", false); }
            //Reset
            _isQuit = false;
            _isAnimatingServerImage = false;
            // Starts at 1, so the first animated tick shows index 2.
            _animatingServerImageCounter = 1;
            _oneTwoThreeID = 0;

            _currentTempGold = currentGold;
            _currentGold = currentGold;
            _prizeTempGold = prizeGold;
            _prizeGold = prizeGold;



            //Show Waiting
            ServerSelectedImage.gameObject.SetActive(false);
            PlayerSelectedImage.gameObject.SetActive(false);

            ServerWaitingImage.gameObject.SetActive(true);
            PlayerWaitingImage.gameObject.SetActive(true);
            // Removes leftover children of the server image, such as a server pick effect that
            // Update parented there and that has not yet been destroyed.
            Utils.ClearAllChild(ServerSelectedImage.transform);

            //Set up components
            ActiveOneTwoThreeButtons(true);
            VSObject.SetActive(true);
            ShowAllResultFXObject(false);

            // The countdown starts at the configured duration. When it reaches zero, Update quits
            // once, because Quit sets _isQuit as soon as it starts.
            _timeDurationCounter = BCCache.Api.DataConfig.OneTwoThreeConfigData.DurationTime;
            // Before the first Update this shows the full configured duration. Update then writes
            // the remaining whole seconds.
            TimeDurationtxt.SetLocalize("ID_GUI_ONE_TWO_THREE_TIME_DURATION",
                                            new string[] { BCCache.Api.DataConfig.OneTwoThreeConfigData.DurationTime.ToString() });
            // Before any round, the plays left and the total are both the configured TimesPlay.
            TimesPlaytxt.SetLocalize("ID_GUI_ONE_TWO_THREE_TIMESPLAY",
                                        new string[] { BCCache.Api.DataConfig.OneTwoThreeConfigData.TimesPlay.ToString(),
                                            BCCache.Api.DataConfig.OneTwoThreeConfigData.TimesPlay.ToString()});
            CatchFishGoldtxt.text = _currentGold.ToString();
            RewardGoldtxt.text = prizeGold.ToString();
            CurrentGoldtxt.text = _currentGold.ToString();

            //Add Button OnClick
            BCUtils.AddClickListener(ScissorsButton, "Fish_Game_One_Two_Three", () =>
            {
                Play(OneTwoThreeType.KEO);
            });
            BCUtils.AddClickListener(HammerButton, "Fish_Game_One_Two_Three", () =>
            {
                Play(OneTwoThreeType.BUA);
            });

            BCUtils.AddClickListener(BagButton, "Fish_Game_One_Two_Three", () =>
            {
                Play(OneTwoThreeType.BAO);
            });
            BCUtils.AddClickListener(QuitButton, "Fish_Game_One_Two_Three", () =>
            {
                StartCoroutine(Quit(0f));
            });
            

            // Starts at zero scale and grows to full size over _delayFade seconds.
            gameObject.transform.localScale = Vector3.zero;
            LeanTween.scale(gameObject, Vector3.one, _delayFade);
            
        }

        private void Update()
        {
            if (_timeDurationCounter > 0)
            {
                _timeDurationCounter -= Time.deltaTime;
                // The cast truncates, so 4.7 seconds left shows 4.
                TimeDurationtxt.SetLocalize("ID_GUI_ONE_TWO_THREE_TIME_DURATION",
                    new string[] { ((int)_timeDurationCounter).ToString() });
            }
            else
            {
                // Quit sets _isQuit as it starts, so this branch starts it once, and not while a
                // delayed Quit is pending.
                if (!_isQuit)
                {
                    StartCoroutine(Quit(0f));
                }
            }

            if((BCBattleController.Api != null))
            {
                // Keeps AFKKickTimer at zero on every frame while this view updates.
                BCBattleController.Api.AFKKickTimer = 0.0f;
            }

            //Image Changing animation
            if (_animatingServerImageTimeCounter >= _animatingServerImageTimeCounterThreshHold)
            {
                _animatingServerImageTimeCounter = 0;
                if (_isAnimatingServerImage)
                {
                    DebugX.Log(_animatingServerImageCounter);
                    // Cycles the shown index 1, 2, 3, 1 and so on.
                    if (_animatingServerImageCounter >= 3)
                    {
                        _animatingServerImageCounter = 1;
                    }
                    else
                    {
                        _animatingServerImageCounter++;
                    }
                    ServerSelectedImage.SetSprite(asset2dArray[_animatingServerImageCounter], false);
                }
                else
                {
                    // Runs only once animation has stopped and a response has set a pick, so the
                    // final server sprite and its effect appear on the next tick after the reply.
                    if (_oneTwoThreeID > 0)
                    {
                        ServerSelectedImage.SetSprite(asset2dArray[_oneTwoThreeID], false);
                        BCObjectPool.Api.GetEffectAsync("OneTwoThreeServerImageFX", (ImageFX) =>
                        {
                            ImageFX.transform.SetParent(ServerSelectedImage.transform, false);
                            ImageFX.SetActive(true);
                            ImageFX.transform.localPosition = Vector3.zero;
                            Destroy(ImageFX, 2);
                        });
                        _oneTwoThreeID = 0;
                    }
                }
            }
            else
            {
                _animatingServerImageTimeCounter += Time.deltaTime;
            }
        }

        /// <summary>
        /// Sets _isQuit before waiting, so the countdown branch in Update does not start a second
        /// Quit during the delay. The gold sent is _currentGold after the delay, which is 0 after a
        /// THUA result, so nothing flies in that case.
        /// </summary>
        IEnumerator Quit(float delayQuitTime)
        {
            _isQuit = true;
            yield return new WaitForSeconds(delayQuitTime);

            BCBattleController.Api.FishGameQuit((dataResponse) =>
            {
                int _playerStationIndex = BCBattleController.Api.MySelfInfo.StationId;
                Vector3 _gunPosTransform = BCBattleController.Api.BattleView.GetGunPositon(_playerStationIndex);
                // The effect flies from the quit button to the player's gun position and shows the
                // gold with a plus sign.
                if (_currentGold > 0)
                {
                    BCObjectPool.Api.GetEffectAsync("BigFishFX", bigEffectGo =>
                    {
                        bigEffectGo.transform.SetParent(BCBattleController.Api.BattleView.EffectContent, false);
                        bigEffectGo.SetActive(true);
                        BCBigFishFX bigEffect = bigEffectGo.GetComponent<BCBigFishFX>();
                        bigEffect.Init(_currentGold, QuitButton.gameObject.transform.position, _gunPosTransform, true, "+");
                    });
                }
                LeanTween.scale(gameObject, Vector3.zero, _delayFade);
                // The popup is hidden once the scale-out tween of the same length has finished.
                StartCoroutine(Hide(_delayFade));
            }, _currentGold);          
        }

        /// <summary>
        /// Hides the popup by name after the given delay.
        /// </summary>
        IEnumerator Hide(float delayHide)
        {
            yield return new WaitForSeconds(delayHide);
            BCViewHelper.Api.Popup.Hide("OneTwoThreeView", false, false);
        }

        /// <summary>
        /// Chơi 1 lần cờ oẳn tù tì
        /// </summary>
        /// <param name="chooseType">Kiểu lựa chọn</param>
        public void Play(OneTwoThreeType chooseType)
        {
            // The quit button is also locked, so no quit can start while a round is in flight.
            // Reset unlocks everything again.
            ActiveOneTwoThreeButtons(false);
            // The enum value is the sprite index, so a choice of 1 uses the first named sprite.
            PlayerSelectedImage.SetSprite(asset2dArray[(int)chooseType], false);
            PlayerSelectedImage.gameObject.SetActive(true);
            PlayerWaitingImage.gameObject.SetActive(false);
            StartCoroutine(ShowResult(chooseType));
        }

        /// <summary>
        /// Bật tắt button oẳn tù tì
        /// </summary>
        /// <param name="isActive">On Off</param>
        private void ActiveOneTwoThreeButtons(bool isActive)
        {
            ScissorsButton.interactable = isActive;
            ScissorButtonEffect.SetActive(isActive);
            HammerButton.interactable = isActive;
            HammerButtonEffect.SetActive(isActive);
            BagButton.interactable = isActive;
            BagButtonEffect.SetActive(isActive);
            QuitButton.interactable = isActive;
        }

        /// <summary>
        /// Hiển thị kết quả
        /// </summary>
        /// <param name="chooseType">Loại kéo</param>
        /// <returns></returns>
        IEnumerator ShowResult(OneTwoThreeType chooseType)
        {
            // After a short wait the server image is shown and cycles for 2 seconds before the
            // request is sent.
            yield return new WaitForSeconds(0.05f);
            ServerSelectedImage.gameObject.SetActive(true);
            ServerWaitingImage.gameObject.SetActive(false);
            _isAnimatingServerImage = true;
            yield return new WaitForSeconds(2f);
            _isAnimatingServerImage = false;
            BCBattleController.Api.FishGamePlay((dataResponse) =>
            {
                int _timesPlayLeft = Utils.Get<int>(dataResponse, "times_play_left");
                _oneTwoThreeID = Utils.Get<int>(dataResponse, "one_two_three_id");
                _currentGold = Utils.Get<long>(dataResponse, "current_gold");
                _prizeGold = Utils.Get<long>(dataResponse, "prize_gold");
                OneTwoThreeResultType _result = (OneTwoThreeResultType)Utils.Get<int>(dataResponse, "result");

                // With no plays left and any result other than THUA, the view quits after 1 second
                // without showing a result effect. Quit sends the gold just set from the response.
                if ((_timesPlayLeft <= 0) && (_result != OneTwoThreeResultType.THUA))
                {
                    StartCoroutine(Quit(1f));
                    return;
                }
                VSObject.SetActive(false);

                switch (_result)
                {
                    // THANG updates the plays left, shows its effect, and after 3 seconds resets
                    // with the change_gun effect.
                    case OneTwoThreeResultType.THANG:                        
                        TimesPlaytxt.SetLocalize("ID_GUI_ONE_TWO_THREE_TIMESPLAY",
                                                    new string[] { _timesPlayLeft.ToString(),
                                                        BCCache.Api.DataConfig.OneTwoThreeConfigData.TimesPlay.ToString()});
                        StartCoroutine(ShowResultFXObject(OneTwoThreeResultType.THANG, 3f));
                        StartCoroutine(Reset(3f, true));
                        break;
                    case OneTwoThreeResultType.THUA:
                        // Both gold values are set to zero, so Quit sends 0 and skips the gold
                        // flight.
                        _currentGold = 0;
                        _prizeGold = 0;
                        ServerSelectedImage.gameObject.SetActive(true);
                        ServerWaitingImage.gameObject.SetActive(false);
                        StartCoroutine(ShowResultFXObject(OneTwoThreeResultType.THUA, 2f));
                        // The delay of 2.2 seconds lets the effect, which appears after 1 second,
                        // be seen before the quit request is sent.
                        StartCoroutine(Quit(2.2f));
                        break;
                    // HOA updates the plays left and resets after 2 seconds without the winning
                    // effect.
                    case OneTwoThreeResultType.HOA:
                        TimesPlaytxt.SetLocalize("ID_GUI_ONE_TWO_THREE_TIMESPLAY",
                                                    new string[] { _timesPlayLeft.ToString(),
                                                        BCCache.Api.DataConfig.OneTwoThreeConfigData.TimesPlay.ToString()});
                        ServerSelectedImage.gameObject.SetActive(true);
                        ServerWaitingImage.gameObject.SetActive(false);
                        StartCoroutine(ShowResultFXObject(OneTwoThreeResultType.HOA, 2f));
                        StartCoroutine(Reset(2f, false));                        
                        break;
                }
            }, (int)chooseType, _currentGold);
        }

        /// <summary>
        /// Ẩn hiện kết quả
        /// </summary>
        /// <param name="isActive">On Off</param>
        private void ShowAllResultFXObject(bool isActive)
        {
            foreach (var fxObject in ResultFXObjects)
            {
                fxObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// Hiển thị hiệu ứng kéo tù búa thắng thua
        /// </summary>
        /// <param name="type">Loại kết quả</param>
        /// <param name="showDuration">Thời gian hiển thị</param>
        /// <returns></returns>
        IEnumerator ShowResultFXObject(OneTwoThreeResultType type, float showDuration)
        {
            yield return new WaitForSeconds(1f);
            foreach (var fxObject in ResultFXObjects)
            {
                fxObject.SetActive(false);
            }
            // A result value of 1 selects element 0, so ResultFXObjects must follow the order of
            // the result values.
            ResultFXObjects[(int)type - 1].SetActive(true);
            StartCoroutine(HideResultFXObject(ResultFXObjects[(int)type - 1], showDuration));
        }
        /// <summary>
        /// Ẩn hiệu ứng
        /// </summary>
        /// <param name="fxObject">Đối tượng hiệu ứng</param>
        /// <param name="showDuration">Thời gian hiển thị hiệu ứng</param>
        /// <returns></returns>
        IEnumerator HideResultFXObject(GameObject fxObject, float showDuration)
        {
            yield return new WaitForSeconds(showDuration);
            fxObject.SetActive(false);
        }
        /// <summary>
        /// Đem chơi lại
        /// </summary>
        /// <param name="delayReset">Thời gian chờ</param>
        /// <param name="isWinning">Đã thắng chưa</param>
        /// <returns></returns>
        IEnumerator Reset(float delayReset, bool isWinning)
        {
            yield return new WaitForSeconds(delayReset);
            // Clears any pick that has not yet been shown, so Update does not display it after the
            // reset.
            _oneTwoThreeID = 0;
            ServerSelectedImage.gameObject.SetActive(false);
            PlayerSelectedImage.gameObject.SetActive(false);

            ServerWaitingImage.gameObject.SetActive(true);
            PlayerWaitingImage.gameObject.SetActive(true);

            ActiveOneTwoThreeButtons(true);
            VSObject.SetActive(true);

            // Only an increase is animated. For example, 100 shown and 300 received counts up over
            // 1 second, with each step truncated to an integer.
            if (_currentTempGold < _currentGold)
            {
                LeanTween.value(gameObject, (value) =>
                {
                    CurrentGoldtxt.text = ((int)value).ToString();
                }, _currentTempGold, _currentGold, 1).setOnComplete(() =>
                {
                    _currentTempGold = _currentGold;
                });
            }
            if (_prizeTempGold < _prizeGold)
            {
                LeanTween.value(gameObject, (value) =>
                {
                    RewardGoldtxt.text = ((int)value).ToString();
                }, _prizeTempGold, _prizeGold, 1).setOnComplete(() =>
                {
                    _prizeTempGold = _prizeGold;
                });
            }
            if (isWinning)
            {
                // A winning round adds a change_gun effect on the quit button for 2 seconds.
                BCObjectPool.Api.GetEffectAsync("change_gun", changeGunPrefab =>
                {
                    changeGunPrefab.transform.SetParent(QuitButton.transform, false);
                    changeGunPrefab.SetActive(true);
                    changeGunPrefab.transform.localPosition = Vector3.zero;
                    Destroy(changeGunPrefab, 2f);
                });
            }
        }
    }
    /// <summary>
    /// Round settings read from a dictionary. Parse fills this instance and returns it, so the call
    /// can be chained.
    /// </summary>
    public class OneTwoThreeData
    {
        public int TimesPlay;
        public int DurationTime;
        public float RewardMultiplier;
        public OneTwoThreeData Parse(Dictionary<string, object> data)
        {
            this.TimesPlay = Utils.Get<int>(data, "times_play");
            this.DurationTime = Utils.Get<int>(data, "duration_time");
            this.RewardMultiplier = Utils.Get<float>(data, "reward_multiplier");
            return this;
        }
    }
}
