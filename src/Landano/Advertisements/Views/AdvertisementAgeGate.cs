/*
 * Birth-year age gate shown before ads. Its outcome is saved under PASSED_ADVERTISEMENT_AGEGATE,
 * and the view then moves on through the NextViewKey flow action. For paid users, or when no ad
 * warning is needed, Awake hides both the message box and the gate, and LateUpdate saves a pass
 * and triggers the next view. A failed gate either quits the application or continues, depending
 * on the ExitOnAdvertisementAgeGateFail setting. Pressing CLOSE records a failure, but it moves on
 * only by quitting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;
using TelraTia.AgeGates.Legacy.Views;
using TelraTia.MonoBehaviours;
using TelraTia.Views;
using TelraTia.Pauses;
using TelraTia.Configurations;
using TelraTia.Collection;
using TelraTia.Saves;
using Landano.Advertisements.Services;
using Landano.Advertisements.Utilities;

namespace Landano.Advertisements.Views
{
    public class AdvertisementAgeGate : BirthYearAgeGateView
    {
        private const string USE_MESSAGE_BOX_KEY = "UseMessageBox";
        private const string PASSED_ADVERTISEMENT_AGEGATE_KEY = "PASSED_ADVERTISEMENT_AGEGATE";
        private const string EXIT_ON_FAIL_KEY = "ExitOnAdvertisementAgeGateFail";
        private const string DEFAULT_NEXT_VIEW_KEY = "GO_TO_MAIN_MENU";

        /// <summary>
        /// Subclasses can override this to send every outcome to a different flow action.
        /// </summary>
        protected virtual string NextViewKey
        {
            get
            {
                return DEFAULT_NEXT_VIEW_KEY;
            }
        }

        /// <summary>
        /// Computed once in Awake; unlike the paid-user check, it is not re-evaluated later.
        /// </summary>
        private bool m_SkipAdCheck = false;

        /// <summary>
        /// Set from TriggerAction's result, so the skip is retried every frame until the flow
        /// accepts it.
        /// </summary>
        private bool m_SkipHandled = false;

        [SerializeField]
        [FormerlySerializedAs("m_AgeGate")]
        private GameObject m_AgeGateObject;

        [SerializeField]
        private GameObject m_MessageBox;

        private bool m_UseMessageBox = true;

        protected override void Awake()
        {
            base.Awake();

            m_SkipAdCheck = !AdvertisementHelper.ShouldShowAdvertisementWarning();
            // This setting, true by default, chooses which of the two serialized objects is
            // visible; both references must be assigned, or Awake fails when it reaches them.
            m_UseMessageBox = ConfigurationManager.Instance.GetBoolValue(USE_MESSAGE_BOX_KEY, true);

            if (m_UseMessageBox)
            {
                m_MessageBox.SetActive(true);
                m_AgeGateObject.SetActive(false);
            }
            else
            {
                m_MessageBox.SetActive(false);
                m_AgeGateObject.SetActive(true);
            }

            //If the player is a paid user skip
            if (AdStoreInfo.IsPaidUser() || m_SkipAdCheck)
            {
                m_MessageBox.SetActive(false);
                m_AgeGateObject.SetActive(false);
            }
        }

        private void LateUpdate()
        {   
            // While the condition holds, this saves a pass and triggers the next view until the
            // flow takes the action once.
            if(!m_SkipHandled && (AdStoreInfo.IsPaidUser() || m_SkipAdCheck))
            {
                SaveManager.Instance.Save(PASSED_ADVERTISEMENT_AGEGATE_KEY, true);
                m_SkipHandled = FlowManager.Instance.TriggerAction(NextViewKey, null, null, LoadSceneMode.Additive);                
            }
        }

        public override void OnNotify(ISubject subject, object args)
        {
            base.OnNotify(subject, args);

            if (subject is UIButton)
            {
                if ((subject as UIButton).m_ActionKey == "CLOSE")
                {
                    // CLOSE counts as a failure, but it quits only when the setting is true, which
                    // here defaults to false; otherwise no next view is triggered.
                    SaveManager.Instance.Save(PASSED_ADVERTISEMENT_AGEGATE_KEY, false);

                    if (ConfigurationManager.Instance.GetBoolValue(EXIT_ON_FAIL_KEY, false))
                    {
                        Application.Quit();
                    }
                }
            }
        }

        protected override void OnFailed() 
        {
            base.OnFailed();

            SaveManager.Instance.Save(PASSED_ADVERTISEMENT_AGEGATE_KEY, false);

            // Here the same setting defaults to true, so a failed gate quits unless the
            // configuration turns this off.
            if (ConfigurationManager.Instance.GetBoolValue(EXIT_ON_FAIL_KEY, true))
            {
                Application.Quit();
            }
            else
            {
                FlowManager.Instance.TriggerAction(NextViewKey, null, null, LoadSceneMode.Additive);
            }
        }

        protected override void OnSuccess() 
        {
            base.OnSuccess();

            // The pass is saved before the flow action, so the next view already sees it.
            SaveManager.Instance.Save(PASSED_ADVERTISEMENT_AGEGATE_KEY, true);

            FlowManager.Instance.TriggerAction(NextViewKey, null, null, LoadSceneMode.Additive);
        }
    }
}
