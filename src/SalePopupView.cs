/*
 * Shows a sale popup whose percentage text is built from a localized format and the configured
 * discount, plus shadow copies of that text at configured offsets. Callers use
 * ShowSaleInCurrentCountry to decide whether to open it: the sale flag must be on, and a non-empty
 * country list must include the store country whenever that country is known. A sound plays when
 * the view opens.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia;
using TelraTia.Configurations;
using TelraTia.Views;
using UnityEngine;

public class SalePopupView : View
{
    public const string SHOW_SALE_POPUP_CONFIG_KEY = "ShowSalePopup";
    public const string SALE_PERCENTAGE_OFF_CONFIG_KEY = "SalePercentageOff";
    public const string SALE_POPUP_COUNTRIES_CONFIG_KEY = "SalePopupCountries";
    public string m_LocalizedPercentageTextKey = "SALE_PERCENTAGE_FORMAT";
    public const string LOCALIZED_SALE_PERCENTAGE_FORMAT_KEY = "SALE_PERCENTAGE_FORMAT";
    public BoundedText m_PourcentageText;
    public Color m_PercentageShadowColor = Color.black;
    public List<Vector2> m_PercentageShadowTextPositions = new List<Vector2>();

    public AudioClip m_OnShownSFX;

    protected override void Awake()
    {
        base.Awake();

        if (m_PourcentageText != null)
        {
            string pourcentageFormat = LocalizationManager.Instance.GetLocalizedString(m_LocalizedPercentageTextKey);
            if (!string.IsNullOrEmpty(pourcentageFormat))
            {
                // The text keeps its authored content when the format is missing or the discount
                // is zero or less; otherwise string.Format puts the number at {0}.
                int percentageOff = ConfigurationManager.Instance.GetIntValue(SALE_PERCENTAGE_OFF_CONFIG_KEY, 0);
                if (percentageOff > 0)
                {
                    m_PourcentageText.UpdateText(string.Format(pourcentageFormat, percentageOff));
                }
            }

            // Shadows are cloned from a detached copy made before any shadow is parented, so later
            // clones don't also copy earlier shadow children; that copy is destroyed afterwards.
            BoundedText dummyText = Instantiate(m_PourcentageText);
            foreach (Vector3 textPosition in m_PercentageShadowTextPositions)
            {
                BoundedText shadowText = Instantiate(dummyText);
                shadowText.transform.parent = m_PourcentageText.transform;
                // Each Vector2 offset becomes a Vector3 with z 0, then is pushed 0.01 further
                // along local z than the main text.
                shadowText.transform.localPosition = textPosition + new Vector3(0, 0, 0.01f);
                shadowText.SetTextColor(m_PercentageShadowColor);
            }
            Destroy(dummyText.gameObject);
        }
    }

    public static bool ShowSaleInCurrentCountry()
    {
        ArrayList countriesList = ConfigurationManager.Instance.GetObjectValue(SALE_POPUP_COUNTRIES_CONFIG_KEY) as ArrayList;
        // A missing or empty list, or an unknown store country, allows the sale anywhere.
        // Otherwise the list must contain the upper-cased country, so store country "ca" passes
        // with a list holding "CA".
        bool isCurrentCountryCorrect = ((countriesList == null || countriesList.Count <= 0) ||
                                        (string.IsNullOrEmpty(InAppStore.Instance.StoreCountry))) ||
                                       (countriesList.Contains(InAppStore.Instance.StoreCountry.ToUpper()));

        bool shouldShowSalePopup = ConfigurationManager.Instance.GetBoolValue(SHOW_SALE_POPUP_CONFIG_KEY, false);

        return isCurrentCountryCorrect && shouldShowSalePopup;
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        AudioManager.Instance.PlayUISFX(m_OnShownSFX, false);
    }
}
