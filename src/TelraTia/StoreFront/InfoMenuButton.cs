/*
 * Drives a store-front menu button that runs a flow action when pressed and shows a sale tag while
 * products are on sale. A press is ignored while an ad is being shown or while the MoreApps screen
 * is open. Otherwise it may first show an age gate, and it runs the action only if the gate is
 * passed. OnEnable and OnDisable subscribe and unsubscribe to purchase and MoreApps events. Those
 * events refresh the sale tag and track whether MoreApps is open.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.AgeGates;

namespace TelraTia.StoreFront
{
    public class InfoMenuButton : UIButton
    {
        private const string DEBUG_TAG = "StoreFront";

        [Header("Info Menu Button")]
        [SerializeField]
        protected GameObject m_SaleTag;
        [SerializeField]
        private AgeGate.eChallengeType m_AgeGateChallengeType;
        [SerializeField]
        private string m_LowEndActionKey;
        [SerializeField]
        private bool m_ShowLeavingAgeGate = true;
        /// <summary>
        /// False from a MoreApps tap until MoreApps reports it has finished; presses are dropped in
        /// that window.
        /// </summary>
        private bool m_IsMoreAppsNotOpened = true;

        protected override void Start()
        {
            base.Start();
            UpdateSaleTagVisibility();
        }

        private void OnDisable()
        {
            UnregisterDelegates();
        }

        private void OnEnable()
        {
            // Reset here because events that fire while the button is disabled are not received,
            // so a finished event could be missed and the flag left false.
            m_IsMoreAppsNotOpened = true;
            RegisterDelegates();
        }

        public override void OnButtonFire()
        {
            base.OnButtonFire();
            if(!Landano.Advertisements.AdvertisementHelper.IsAttemptingToShowAd && m_IsMoreAppsNotOpened)
            {
                // On this path the action runs later, from OnAgeGateClosed, and only when the gate
                // returns Passed.
                if (Configurations.StoreFrontConfiguration.Instance.ShouldDisplayAgeGate)
                {
                    ShowAgeGate(m_AgeGateChallengeType, m_ShowLeavingAgeGate, OnAgeGateClosed);
                }
                else
                {
                    TriggerAction();
                }
            }
        }

        protected virtual void UpdateSaleTagVisibility()
        {
            if (m_SaleTag != null)
            {
                m_SaleTag.SetActive(ShouldDisplaySaleTag());
            }
        }

        private static bool IsLowEndDevice()
        {
            bool result = false;
            result = HardwareManager.Instance.IsLowEndDevice();
            return (result);
        }

        private static bool ShouldDisplaySaleTag()
        {
            bool result = Configurations.StoreFrontConfiguration.Instance.ShouldDisplaySaleTags;
            // The tag shows only if all three checks hold: sale tags are enabled in config, at
            // least one product is still locked, and at least one product is on sale.
            result &= !Singleton<StoreFrontUnityIAPUtility>.Instance.AreAllProductsUnlocked();
            result &= Singleton<StoreFrontUnityIAPUtility>.Instance.IsAnyProductOnSale();
            return (result);
        }

        private static void ShowAgeGate(AgeGate.eChallengeType challenge, bool showLeaving, System.Action<AgeGate.eResult> onClosed)
        {
            AgeGateBuilder builder = new AgeGateBuilder()
            {
                ChallengeType = challenge,
                ShowLeavingAgeGate = showLeaving
            };
            // The handler is attached before ShowAgeGate so that an immediate close still reaches
            // it.
            builder.Closed += onClosed;
            builder.ShowAgeGate();
        }

        private static void TriggerFlowAction(string action, Dictionary<string, object> parameters = null)
        {
            // If FlowManager does not exist or the key is null or empty, the press does nothing
            // and gives no error.
            if (!SingletonComponent<FlowManager>.IsInstanceNull &&
                    !string.IsNullOrEmpty(action))
            {
                SingletonComponent<FlowManager>.Instance.TriggerAction(action, parameters, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            }
        }

        private void OnAgeGateClosed(AgeGate.eResult result)
        {
            if (result == AgeGate.eResult.Passed)
            {
                TriggerAction();
            }
        }

        /// <summary>
        /// Restores and purchases can unlock products, so the sale tag is recomputed after each
        /// one.
        /// </summary>
        private void OnPurchaseRestoreSucceeded(List<string> productIDs)
        {
            UpdateSaleTagVisibility();
        }

        private void OnPurchaseSucceeded(string productID)
        {
            UpdateSaleTagVisibility();
        }

        private void RegisterDelegates()
        {
            Singleton<StoreFrontUnityIAPUtility>.Instance.PurchaseRestoreSucceeded += OnPurchaseRestoreSucceeded;
            Singleton<StoreFrontUnityIAPUtility>.Instance.PurchaseSucceeded += OnPurchaseSucceeded;
            // MoreApps events are hooked only if its manager exists when the button is enabled;
            // otherwise the open flag stays true until the next enable.
            if (!TelraTia.MoreApps.MoreAppsManager.IsInstanceNull)
            {
                TelraTia.MoreApps.MoreAppsManager.Instance.OnMoreAppsTapped += OnMoreAppsTapped;
                TelraTia.MoreApps.MoreAppsManager.Instance.OnMoreAppsFinished += OnMoreAppsClosed;
            }
        }

        private void TriggerAction()
        {
            var actionToCall = m_ActionKey;
            // On a low-end device with an empty m_LowEndActionKey, m_ActionKey is still used.
            if (IsLowEndDevice() &&
                    !string.IsNullOrEmpty(m_LowEndActionKey))
            {
                actionToCall = m_LowEndActionKey;
            }
            TriggerFlowAction(actionToCall);
        }

        private void UnregisterDelegates()
        {
            // Each singleton is checked first so that unsubscribing does nothing when that
            // singleton is absent.
            if (!Singleton<StoreFrontUnityIAPUtility>.IsInstanceNull)
            {
                Singleton<StoreFrontUnityIAPUtility>.Instance.PurchaseRestoreSucceeded -= OnPurchaseRestoreSucceeded;
                Singleton<StoreFrontUnityIAPUtility>.Instance.PurchaseSucceeded -= OnPurchaseSucceeded;
            }
            if (!TelraTia.MoreApps.MoreAppsManager.IsInstanceNull)
            {
                TelraTia.MoreApps.MoreAppsManager.Instance.OnMoreAppsTapped -= OnMoreAppsTapped;
                TelraTia.MoreApps.MoreAppsManager.Instance.OnMoreAppsFinished -= OnMoreAppsClosed;
            }
        }

        private void OnMoreAppsTapped()
        {
            m_IsMoreAppsNotOpened = false;
        }

        private void OnMoreAppsClosed()
        {
            m_IsMoreAppsNotOpened = true;
        }
    }
}
