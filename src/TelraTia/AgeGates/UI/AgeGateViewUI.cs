/**
 * @file AgeGateViewUI.cs
 * @brief Manages the user interface for the Age Gate
 **/

using System;

using UnityEngine;
using UnityEngine.UI;

using TelraTia.BelnoTra;

namespace TelraTia.AgeGates.UI
{
    /// <summary>
    /// This class contains the UI and references for the age gate prefab, it is responsible for
    /// configuring/activating/deactivating the UI depending on what type of age gate is in play
    /// </summary>
    public class AgeGateViewUI : MonoBehaviour, IAgeGateViewUI
    {
        #region Editor Variables
        /// <summary>
        /// Both this button and m_FullScreenCloseButton route their release to the same
        /// CloseButtonAction.
        /// </summary>
        [SerializeField]
        private BUIButton m_CloseButton = null;
        [SerializeField]
        private RectTransform m_CloseButtonGraphic = null;
        [SerializeField]
        private BUIButton m_FullScreenCloseButton = null;
        /// <summary>
        /// These serialized flags give the initial getter results. The related objects change only
        /// when the matching setter runs.
        /// </summary>
        [SerializeField]
        private bool m_ShowLeavingAppDisclaimer = true;
        [SerializeField]
        private BUIText m_LeavingAppDisclaimerText = null;
        [SerializeField]
        private bool m_ShowCloseButton = true;
        [SerializeField]
        private bool m_ShowChallengeMessage = true;
        [SerializeField]
        private bool m_ShowTitle = true;

        /// <summary>
        /// ShowChallengeMessage toggles m_ChallengeMessage, and ShowTitle toggles m_TitleText.
        /// </summary>
        [SerializeField]
        private GameObject m_ChallengeMessage = null;
        [SerializeField]
        private GameObject m_TitleText = null;

        [SerializeField]
        private BUIImage m_TopSectionBackground = null;
        [SerializeField]
        private GameObject m_ChallengePromptText = null;
        [SerializeField]
        private GameObject m_UserInputField = null;
        [SerializeField]
        private GameObject m_KeypadNumbers = null;
        [SerializeField]
        private GameObject m_InputLayout = null;
        [SerializeField]
        private RectTransform m_Background = null;
        [SerializeField]
        private BUIGrayscaleImage m_BackgroundGrayscaleImage = null;
        [SerializeField]
        private VerticalLayoutGroup m_VerticalLayout = null;
        [SerializeField]
        private VerticalLayoutGroup m_RightTextVerticalLayout = null;
        [SerializeField]
        private AgeGateKeypad m_Keypad = null;
        [SerializeField]
        private AgeGateLabels m_Labels = null;

        /// <summary>
        /// These fields are grouped under inspector headers for the shape gate and image shape gate
        /// layouts, and this class only exposes them.
        /// </summary>
        [Header("Shape Gate Specific")]
        [SerializeField]
        private GameObject m_KeypadShapes = null;
        [SerializeField]
        private BUIGrayscaleImage m_KeypadBackground = null;

        [Header("Image Shape Gate Specific")]
        [SerializeField]
        private BUIImage m_AppImage = null;
        [SerializeField]
        private BUIImage m_TitleBackground = null;

        /// <summary>
        /// Its setter toggles the button component's enabled flag and does not deactivate the
        /// GameObject.
        /// </summary>
        [SerializeField]
        private bool m_FullScreenCloseButtonEnabled = true;
        #endregion Editor Variables

        #region Member Variables
        private Action m_CloseButtonAction;
        #endregion Member Variables

        #region Properties
        public RectTransform CloseButtonGraphic
        {
            get
            {
                return m_CloseButtonGraphic;
            }
        }

        /// <summary>
        /// Invoked when either close button is released. If it is left null, releases do nothing.
        /// </summary>
        public System.Action CloseButtonAction
        {
            get
            {
                return m_CloseButtonAction;
            }
            set
            {
                m_CloseButtonAction = value;
            }
        }

        public bool ShowChallengeMessage
        {
            get
            {
                return m_ShowChallengeMessage;
            }
            set
            {
                // Each setter here goes through a private Set method that stores the flag first,
                // so the getter reports the request even when the target object is not assigned.
                SetShowChallengeMessage(value);
            }
        }

        public bool ShowCloseButton
        {
            get
            {
                return m_ShowCloseButton;
            }
            set
            {
                SetShowCloseButton(value);
            }
        }

        public bool FullScreenCloseButtonEnabled
        {
            get
            {
                return m_FullScreenCloseButtonEnabled;
            }
            set
            {
                // Unlike ShowCloseButton, this leaves the full-screen button's GameObject active.
                SetFullScreenButtonState(value);
            }
        }

        public bool ShowLeavingAppDisclaimer
        {
            get
            {
                return m_ShowLeavingAppDisclaimer;
            }
            set
            {
                // Toggles the disclaimer text's parent, not the text itself; see
                // SetShowLeavingAppDisclaimer.
                SetShowLeavingAppDisclaimer(value);
            }
        }

        public BUIText LeavingAppDisclaimerText
        {
            get
            {
                return m_LeavingAppDisclaimerText;
            }
        }

        public GameObject ChallengePromptText
        {
            get
            {
                return m_ChallengePromptText;
            }
        }

        public GameObject UserInputField
        {
            get
            {
                return m_UserInputField;
            }
        }

        public GameObject KeypadNumbers
        {
            get
            {
                return m_KeypadNumbers;
            }
        }

        public GameObject KeypadShapes
        {
            get
            {
                return m_KeypadShapes;
            }
        }

        public BUIGrayscaleImage KeypadBackground
        {
            get
            {
                return m_KeypadBackground;
            }
        }

        public RectTransform Background
        {
            get
            {
                return m_Background;
            }
        }

        public BUIGrayscaleImage BackgroundGrayscaleImage
        {
            get
            {
                return m_BackgroundGrayscaleImage;
            }
        }

        public VerticalLayoutGroup VerticalLayout
        {
            get
            {
                return m_VerticalLayout;
            }
        }

        public VerticalLayoutGroup RightTextVerticalLayout
        {
            get
            {
                return m_RightTextVerticalLayout;
            }
        }

        /// <summary>
        /// Exposes the keypad and label components so callers can wire callbacks and set text on
        /// them directly.
        /// </summary>
        public AgeGateKeypad Keypad
        {
            get
            {
                return m_Keypad;
            }
        }

        public AgeGateLabels Labels
        {
            get
            {
                return m_Labels;
            }
        }

        public bool ShowTitle
        {
            get
            {
                return m_ShowTitle;
            }
            set
            {
                SetShowTitle(value);
            }
        }

        public GameObject InputLayout
        {
            get
            {
                return m_InputLayout;
            }
        }

        public BUIImage TopSectionBackground
        {
            get
            {
                return m_TopSectionBackground;
            }
        }

        public BUIImage AppImage
        {
            get
            {
                return m_AppImage;
            }
        }

        public BUIImage TitleBackground
        {
            get
            {
                return m_TitleBackground;
            }
        }
        #endregion Properties

        #region Monobehaviours
        /// <summary>
        /// Paired with OnEnable so each close handler is attached once per enable and released on
        /// disable.
        /// </summary>
        private void OnDisable()
        {
            UnregisterDelegates();
        }

        private void OnEnable()
        {
            RegisterDelegates();
        }
        #endregion Monobehaviours

        #region Private Methods
        /// <summary>
        /// Unassigned buttons are skipped, so either close button may be left empty in the
        /// inspector.
        /// </summary>
        private void RegisterDelegates()
        {
            if (m_CloseButton != null)
            {
                m_CloseButton.Released += OnCloseButtonReleased;
            }

            if (m_FullScreenCloseButton != null)
            {
                m_FullScreenCloseButton.Released += OnCloseButtonReleased;
            }
        }

        private void UnregisterDelegates()
        {
            if (m_CloseButton != null)
            {
                m_CloseButton.Released -= OnCloseButtonReleased;
            }

            if (m_FullScreenCloseButton != null)
            {
                m_FullScreenCloseButton.Released -= OnCloseButtonReleased;
            }
        }

        /// <summary>
        /// The button argument is ignored, so the action cannot tell the two close buttons apart.
        /// </summary>
        private void OnCloseButtonReleased(IBUIButton button)
        {
            if (m_CloseButtonAction != null)
            {
                m_CloseButtonAction();
            }
        }

        private void SetShowChallengeMessage(bool isVisible)
        {
            m_ShowChallengeMessage = isVisible;
            // If m_ChallengeMessage is missing, only the stored flag changes.
            if (m_ChallengeMessage != null)
            {
                m_ChallengeMessage.SetActive(isVisible);
            }
        }

        private void SetShowTitle(bool isVisible)
        {
            m_ShowTitle = isVisible;
            if (m_TitleText != null)
            {
                m_TitleText.SetActive(isVisible);
            }
        }

        private void SetShowCloseButton(bool isVisible)
        {
            m_ShowCloseButton = isVisible;
            if (m_CloseButton != null)
            {
                // This deactivates the whole GameObject, unlike the full-screen button, which is
                // only disabled.
                m_CloseButton.gameObject.SetActive(isVisible);
            }
        }

        private void SetFullScreenButtonState(bool isActive)
        {
            m_FullScreenCloseButtonEnabled = isActive;
            if (m_FullScreenCloseButton != null)
            {
                // Sets the component's enabled flag and leaves its GameObject's active state as it
                // is.
                m_FullScreenCloseButton.enabled = isActive;
            }
        }

        private void SetShowLeavingAppDisclaimer(bool isVisible)
        {
            m_ShowLeavingAppDisclaimer = isVisible;
            if (m_LeavingAppDisclaimerText != null)
            {
                // Hiding the parent also hides anything else placed under it. For a text with no
                // parent, only the flag is stored.
                if (m_LeavingAppDisclaimerText.transform.parent != null)
                {
                    m_LeavingAppDisclaimerText.transform.parent.gameObject.SetActive(isVisible);
                }
            }
        }
        #endregion Private Methods
    }
}
