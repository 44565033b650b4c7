using TelraTia.BelnoTra;
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.Settings.Languages
{
    /// <summary>
    /// A language choice in the settings; its label shows the language's display name.
    /// </summary>
    public class LanguageToggleButton : Toggle
    {
        [SerializeField]
        private BUIText m_Label = null;

        private LanguageData m_Data;

        public LanguageData Data
        {
            get
            {
                return m_Data;
            }
            set
            {
                m_Data = value;
                if (m_Label != null && m_Data != null)
                {
                    m_Label.Value = m_Data.DisplayName;
                }
            }
        }
    }
}
