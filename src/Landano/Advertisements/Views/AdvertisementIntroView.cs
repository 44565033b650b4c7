/*
 * A view that tries to play the ad at location "IntroVideo" before continuing to the flow action
 * m_ActionKey. When it opens and the ad is allowed, it subscribes to every registered service's
 * status, preloads the ad, and starts a timeout that continues without it. A cache success shows
 * the ad, a display stops the timeout, and a close, dismissal or matching failure continues.
 * Continuing waits until FlowManager is not busy, then unsubscribes and triggers m_ActionKey.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using TelraTia.MonoBehaviours;
using TelraTia.Views;
using TelraTia.Pauses;
using TelraTia.Collection;
using Landano.Chartboost;
using Landano.Advertisements.Services;
using Landano.Advertisements;

namespace Landano.Advertisements.Views
{
    public class AdvertisementIntroView : View
    {
        [SerializeField]
        private string m_ActionKey;

        /// <summary>
        /// Placeholder timer; its real duration is set from IntroAdvertisementTimeOutTime when the
        /// view opens.
        /// </summary>
        private Timer m_TimeoutTimer = new Timer(0, false);

        public void Update()
        {
            // The timer is not advanced while the game is paused, so the timeout does not run out
            // during a pause.
            if (PauseManager.Instance.IsPaused)
            {
                return;
            }

            if(m_TimeoutTimer != null)
            {
                m_TimeoutTimer.Update();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Stops a pending WaitOnFlow, so a destroyed view never triggers the flow action.
            StopAllCoroutines();
        }

        protected override void OnFocusGain()
        {
            base.OnFocusGain();

            // Only after returning from the age-gate popup with CLOSE or SUCCESS, and before any
            // non-rewarded ad has been shown, does this continue to the next scene.
            if(CBWrapper.HasDisplayedNonRewardedAd == false)
            {
                if(m_Parameters.ContainsKey("FROM") && (string)m_Parameters["FROM"] == "CHARTBOOST_AGE_GATE_POPUP")
                {
                    if ((string)m_Parameters["ACTION"] == "CLOSE" || (string)m_Parameters["ACTION"] == "SUCCESS")
                    {
                        GoToNextSceneClose();
                    }
                }
            }
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            if (AdvertisementHelper.CanShowAdvertisement("IntroVideo"))
            {                
                AdvertisementStatusHandler.RegisterAdvertisementCallbacks(OnAdstatusReceived);
                                 
                AdvertisementHelper.PreloadAdvertisement("IntroVideo");

                m_TimeoutTimer.m_OnDone = GoToNextScene;

                m_TimeoutTimer.Start(AdvertisementHelper.IntroAdvertisementTimeOutTime());
            }
            else
            {
                GoToNextScene();
                return;
            }            
        }

        protected virtual void OnInterstitialClick()
        {
            // Stops the timeout so the view does not move on by itself while the ad is paused.
            m_TimeoutTimer.Stop();
        }

        protected virtual void GoToNextScene()
        {
            // Started by name, so renaming WaitOnFlow leaves this call starting nothing.
            StartCoroutine("WaitOnFlow");
        }

        private void GoToNextSceneClose()
        {
            GoToNextScene();
        }

        private void GoToNextSceneError(string location)
        {
            // Uses the listener's LastShownLocation, which SendServiceStatus sets only on
            // AD_DISPLAYED, so this checks the last location displayed, not the one that failed to
            // load.
            if(location.Contains("IntroVideo"))
            {
                StopTimer();
                GoToNextScene();
            }            
        }

        private void StopTimer()
        {
            if (m_TimeoutTimer != null)
            {
                m_TimeoutTimer.Stop();
            }
        }

        /// <summary>
        /// Registered on every service, so statuses from any service, whatever the location, arrive
        /// here.
        /// </summary>
        private void OnAdstatusReceived(AdStatusListener adService)
        {         
            switch (adService.Status)
            {
                case AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAYED:
                    {
                        StopTimer();
                    }
                    break;
                case AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAY_FAILED:
                    {
                        GoToNextSceneError(adService.AdInfo.LastShownLocation);
                    }
                    break;
                case AdStatusListener.eAdvertisementServiceStatus.AD_CLOSED_BY_USER:
                case AdStatusListener.eAdvertisementServiceStatus.AD_DISMISSED:
                    {
                        GoToNextSceneClose();
                    }
                    break;
                case AdStatusListener.eAdvertisementServiceStatus.AD_PAUSED:
                    {
                        OnInterstitialClick();
                    }
                    break;
                case AdStatusListener.eAdvertisementServiceStatus.AD_CACHE_SUCCESS:
                    {
                        // Shows the ad as soon as it is cached, with zero reward and an empty
                        // location prefix.
                        AdvertisementHelper.ShowAdvertisement("IntroVideo", 0f, string.Empty);
                    }
                    break;
            }
        }

        private IEnumerator WaitOnFlow()
        {
            // Yields one frame at a time until the flow manager can accept an action.
            while (FlowManager.Instance.IsBusy)
            {
                yield return null;
            }

            // Callbacks are removed only here, just before leaving the view.
            AdvertisementStatusHandler.UnRegisterAdvertisementCallbacks(OnAdstatusReceived);

            FlowManager.Instance.TriggerAction(m_ActionKey, null, null, LoadSceneMode.Additive);
        }
    }
}
