/** @file AgeGateKeypadButton.cs
  * 
  * @class AgeGateKeypadButton
  * @brief Represents a number button on the Eyes & Ears Age Gate keypad
  **/

using UnityEngine;
using UnityEngine.UI;

using TelraTia.BelnoTra;

namespace TelraTia.AgeGates.UI
{
    /// <summary>
    /// A number button whose Inspector-set ButtonNumber becomes the id the keypad reports, instead
    /// of its label text.
    /// </summary>
    public class AgeGateKeypadButton : BUIButton
    {
        #region Editor Variables
        [SerializeField]
        private int m_ButtonNumber;
        #endregion Editor Variables

        #region Properties
        public int ButtonNumber
        {
            get
            {
                return m_ButtonNumber;
            }
        }
        #endregion Properties
    }
}
