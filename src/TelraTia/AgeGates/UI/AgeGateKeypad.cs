/** @file AgeGateKeypad.cs
  * 
  * @class AgeGateKeypad
  * @brief Manages the keypad that the user interacts with in the Eyes & Ears Age Gate
  **/

using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

using TelraTia.BelnoTra;

namespace TelraTia.AgeGates.UI
{
    /// <summary>
    /// Turns releases of its number, OK and reset buttons into caller callbacks. It stays
    /// subscribed to those buttons only while the component is enabled.
    /// </summary>
    public class AgeGateKeypad : MonoBehaviour, IAgeGateKeypad
    {
        #region Editor Variables
        /// <summary>
        /// An index into this list is the id PressButton accepts, from 0 to Count-1. Null entries
        /// are skipped everywhere.
        /// </summary>
        [SerializeField]
        private List<BUIButton> m_Buttons = null;
        [SerializeField]
        private List<BUIText> m_ButtonDigitTexts = null;
        [SerializeField]
        private BUIButton m_ResetInputButton = null;
        [SerializeField]
        private BUIButton m_OKButton = null;
        #endregion Editor Variables

        #region Member Variables
        /// <summary>
        /// Called with an (id, text) pair for each number-button release; OnButtonReleased builds
        /// the pair.
        /// </summary>
        private Action<string, string> m_ButtonReleased;

        /// <summary>
        /// These flags start false, and the buttons themselves change only when the matching setter
        /// runs.
        /// </summary>
        private bool m_IsInteractable = false;
        private bool m_EnableResetInputButton = false;
        private bool m_EnableOkButton = false;
        #endregion Member Variables

        #region Properties
        public Action<string, string> ButtonReleased
        {
            get
            {
                return m_ButtonReleased;
            }
            set
            {
                m_ButtonReleased = value;
            }
        }

        public Action OKButtonReleased { get; set; }
        public Action ResetInputButtonReleased { get; set; }

        public bool EnableResetInputButton
        {
            get
            {
                return m_EnableResetInputButton;
            }
            set
            {
                m_EnableResetInputButton = value;
                // Unlike the other methods, this does not check for null, so m_ResetInputButton
                // must be assigned before the setter is used.
                m_ResetInputButton.gameObject.SetActive(m_EnableResetInputButton);
            }
        }

        public bool EnableOkButton
        {
            get
            {
                return m_EnableOkButton;
            }
            set
            {
                m_EnableOkButton = value;
                // m_OKButton must likewise be assigned. Hiding it deactivates its whole
                // GameObject.
                m_OKButton.gameObject.SetActive(m_EnableOkButton);
            }
        }

        public bool IsInteractable
        {
            get
            {
                return m_IsInteractable;
            }
            set
            {
                // Routes through SetInteractable so the number, OK and reset buttons all follow
                // the same flag.
                SetInteractable(value);
            }
        }

        public IList<BUIButton> Buttons
        {
            get
            {
                // Returns a read-only wrapper over the serialized list, so callers cannot add or
                // remove buttons. m_Buttons must not be null here.
                return m_Buttons.AsReadOnly();
            }
        }

        public IList<BUIText> ButtonDigitTexts
        {
            get
            {
                return m_ButtonDigitTexts.AsReadOnly();
            }
        }
        #endregion Properties

        #region Monobehaviours
        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps each handler attached once, so
        /// disabling and re-enabling does not double the callbacks.
        /// </summary>
        private void OnEnable()
        {
            RegisterDelegates();
        }

        private void OnDisable()
        {
            UnregisterDelegates();
        }

        private void Update()
        {
            UpdateEditorInput();
        }
        #endregion Monobehaviours

        #region Private Methods
        /// <summary>
        /// Builds the callback pair from the released button. A keypad button with ButtonNumber 7
        /// and label "7" yields ("7", "7"). A plain BUIButton labelled "X" yields ("X", ""),
        /// because its label moves into the id. A button with no text gives two empty strings.
        /// </summary>
        private void OnButtonReleased(IBUIButton button)
        {
            AgeGateKeypadButton keypadButton = button as AgeGateKeypadButton;
            BUIButton buiButton = button as BUIButton;

            var buttonId = string.Empty;
            var buttonText = string.Empty;

            if (buiButton != null)
            {
                BUIText text = buiButton.Text;
                if (text != null)
                {
                    buttonText = text.Value;
                }
            }

            if (keypadButton != null)
            {
                buttonId = keypadButton.ButtonNumber.ToString();
            }
            else
            {
                buttonId = buttonText;
                buttonText = string.Empty;
            }

            if (m_ButtonReleased != null)
            {
                m_ButtonReleased(buttonId, buttonText);
            }
        }

        /// <summary>
        /// Mimics a tap on the button at this index by selecting it and then sending pointer enter,
        /// down and up, in that order. Indexes outside 0..Count-1 are ignored.
        /// </summary>
        private void PressButton(int buttonId)
        {
            if (m_Buttons != null)
            {
                if (buttonId >= 0 && buttonId < m_Buttons.Count)
                {
                    BUIButton buiButton = m_Buttons[buttonId];
                    if (buiButton != null)
                    {
                        buiButton.Select();

                        // Simulate pointer events to animate button visually
                        var buttonEventData = new PointerEventData(EventSystem.current);
                        ExecuteEvents.Execute(buiButton.gameObject, buttonEventData, ExecuteEvents.pointerEnterHandler);
                        buiButton.OnPointerDown(buttonEventData);
                        buiButton.OnPointerUp(buttonEventData);
                    }
                }
            }
        }
                
        private void RegisterDelegates()
        {
            if (m_Buttons != null)
            {
                for (int i = 0; i < m_Buttons.Count; ++i)
                {
                    BUIButton buiButton = m_Buttons[i];
                    if (buiButton != null)
                    {
                        // All number buttons share one handler, which tells them apart by the
                        // button passed in.
                        buiButton.Released += OnButtonReleased;
                    }
                }
            }

            if (m_OKButton != null)
            {
                m_OKButton.Released += OnOkButtonReleased;
            }

            if (m_ResetInputButton != null)
            {
                m_ResetInputButton.Released += OnResetInputButtonReleased;
            }
        }

        /// <summary>
        /// The released button argument is ignored, and only the parameterless OKButtonReleased
        /// callback is raised, if it is set.
        /// </summary>
        private void OnOkButtonReleased(IBUIButton button)
        {
            if (OKButtonReleased != null)
            {
                OKButtonReleased();
            }
        }

        private void OnResetInputButtonReleased(IBUIButton button)
        {
            if (ResetInputButtonReleased != null)
            {
                ResetInputButtonReleased();
            }
        }

        private void SetInteractable(bool isInteractable)
        {
            // The flag is stored even when no buttons are assigned, so the getter reflects the
            // last request.
            m_IsInteractable = isInteractable;
            if (m_Buttons != null)
            {
                for (int i = 0; i < m_Buttons.Count; ++i)
                {
                    BUIButton buiButton = m_Buttons[i];
                    if (buiButton != null)
                    {
                        buiButton.Interactable = m_IsInteractable;
                    }
                }
            }

            if (m_OKButton != null)
            {
                m_OKButton.Interactable = m_IsInteractable;
            }

            if (m_ResetInputButton != null)
            {
                m_ResetInputButton.Interactable = m_IsInteractable;
            }
        }

        /// <summary>
        /// Must mirror RegisterDelegates. A button removed from m_Buttons while the keypad is
        /// enabled keeps its handler, because only current entries are unsubscribed.
        /// </summary>
        private void UnregisterDelegates()
        {
            if (m_Buttons != null)
            {
                for (int i = 0; i < m_Buttons.Count; ++i)
                {
                    BUIButton buiButton = m_Buttons[i];
                    if (buiButton != null)
                    {
                        buiButton.Released -= OnButtonReleased;
                    }
                }
            }

            if (m_OKButton != null)
            {
                m_OKButton.Released -= OnOkButtonReleased;
            }

            if (m_ResetInputButton != null)
            {
                m_ResetInputButton.Released -= OnResetInputButtonReleased;
            }
        }

        private void UpdateEditorInput()
        {
        }
        #endregion Private Methods
    }
}
