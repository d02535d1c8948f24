/*
 * Countdown popup shown while a PK match is being searched. SetData starts the timer, and Update
 * counts it down each frame. At zero the popup leaves PK, closes itself and tells the player that
 * not enough users were found.
 */
using Studio.BC;
using UnityEngine.UI;
using UnityEngine;

namespace Studio.BC
{
    public class BCPKFindingRoomView : MonoBehaviour
    {
        private float _waitingTime = 0;
        private bool _isStartCounting = false;

        public Text2 CountingText;
        public Button CloseButton;

        private void Awake()
        {
            BCUtils.AddClickListener(CloseButton, GetType().Name, OnCloseButtonClick);
        }

        public void SetData(float waitingTime)
        {
            // A zero or negative time is ignored, so the countdown never starts.
            if (waitingTime > 0)
            {
                _waitingTime = waitingTime;
                CountingText.SetLocalize("ID_GUI_PK_WAITING_COUNT_DOWN", ((int)(_waitingTime)).ToString());
                _isStartCounting = true;
            }
        }

        private void Update()
        {
            if (_isStartCounting)
            {
                // The flag is cleared first so that the close and the message box happen only
                // once. The last frame may already show "0", because a value of -0.02 truncates to
                // 0.
                if (_waitingTime <= 0f)
                {
                    _isStartCounting = false;
                    OnCloseButtonClick();
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_PK_WAITING_NOT_ENOUGH_USER"));
                }
                else
                {
                    _waitingTime -= Time.deltaTime;
                    CountingText.SetLocalize("ID_GUI_PK_WAITING_COUNT_DOWN", ((int)(_waitingTime)).ToString());
                }
            }
        }

        public void OnCloseButtonClick()
        {
            BCPKController.Api.Leave();
            BCViewHelper.Api.Popup.Hide("PKFindingRoomView");
        }
    }
}
