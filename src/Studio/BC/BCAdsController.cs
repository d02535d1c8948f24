/*
 * Gates a rewarded-video button behind a daily view cap and a cooldown timer, both read from the
 * shared account info, and uses the fader's fill to show how far the cooldown has run. While the
 * day's views are under the cap, Update adds frame time to CountDownViewAd, drains the fill from 1
 * toward 0, and enables the button only once the configured AdCountDown is reached. ShowAds keeps
 * the caller's callback and plays the video if one is ready. HandleAdResult runs that callback
 * only for a finished view, and shows a localized message when the video is skipped or fails.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

namespace Studio.BC
{
    public class BCAdsController : MonoBehaviour
    {
        public Button AdsButton;
        public Image Fader;

        /// <summary>
        /// Stored by ShowAds and invoked only on a Finished result; each ShowAds call made while an
        /// ad is ready overwrites it, even with null.
        /// </summary>
        public Action OnCompleteViewAds;
        
        private void OnEnable()
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);
            // The button is locked here because Update only touches it while the count is below
            // the cap, so nothing else would disable it once the cap is reached.
            if (BCModel.Api.AccountInfo.TotalAdViewToday >= BCConfig.Api.TotalAdViewToday)
            {
                AdsButton.interactable = false;
                Fader.fillAmount = 1;
            }
        }

        private void Update()
        {
            if (BCModel.Api.AccountInfo.TotalAdViewToday < BCConfig.Api.TotalAdViewToday)
            {
                BCModel.Api.AccountInfo.CountDownViewAd += Time.deltaTime;
                // Example: with AdCountDown 30 and 12 seconds accumulated, the fill is 1 - 12/30 =
                // 0.6.
                Fader.fillAmount = 1 - (BCModel.Api.AccountInfo.CountDownViewAd / BCConfig.Api.AdCountDown);
                // The button is enabled only once the countdown reaches AdCountDown and is kept
                // disabled before then; its interactable state is written only when it differs
                // from the wanted value.
                if (BCModel.Api.AccountInfo.CountDownViewAd >= BCConfig.Api.AdCountDown)
                {
                    if (!AdsButton.IsInteractable())
                    {
                        AdsButton.interactable = true;
                    }
                }
                else
                {
                    if (AdsButton.IsInteractable())
                    {
                        AdsButton.interactable = false;
                    }
                }
            }
        }

        public void ShowAds(Action onCompleteViewAds = null)
        {
            // If no ad is ready, nothing happens: no callback is stored and HandleAdResult is
            // never called.
            if (Advertisement.IsReady())
            {
                OnCompleteViewAds = onCompleteViewAds;
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleAdResult;
                Advertisement.Show("rewardedVideo", options);
            }
        }

        private void HandleAdResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    DebugX.Log("Player finished ads.");
                    if (BCViewHelper.Api != null)
                    {
                        BCViewHelper.Api.ShowLoading();
                    }
                    // This repeats the lock from OnEnable, because Update stops managing the
                    // button once the count reaches the cap.
                    if (BCModel.Api.AccountInfo.TotalAdViewToday >= BCConfig.Api.TotalAdViewToday)
                    {
                        AdsButton.interactable = false;
                        Fader.fillAmount = 1;
                    }
                    if (OnCompleteViewAds != null)
                    {
                        OnCompleteViewAds.Invoke();
                    }
                    break;
                case ShowResult.Skipped:
                    DebugX.Log("Player did not fully watch the ads");
                    if (BCViewHelper.Api != null)
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_ADS_FAILED"), null, null);
                    }
                    break;
                case ShowResult.Failed:
                    DebugX.Log("Player failed to lauch the ads, check internet connection");
                    if (BCViewHelper.Api != null)
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_ADS_NO_CONNECTION"), null, null);
                    }
                    break;
            }
        }
    }
}
