/*
 * On start, shows a percentage-off sale label if the sale applies in the current country, the
 * localized format string is non-empty and the configured "SalePercentageOff" is above zero.
 * Otherwise that label is hidden and the generic store sale text is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class PercentageSaleTag : MonoBehaviour
{
    public BoundedText m_PercentageSaleText;

    public BoundedText m_StoreSaleText;

    public string m_LocalizedPercentageTextKey = "SALE_PERCENTAGE_FORMAT";

    private void Start()
    {
        if (m_PercentageSaleText != null)
        {
            bool showingPercentages = false;
            if (SalePopupView.ShowSaleInCurrentCountry())
            {
                string printFormat = LocalizationManager.Instance.GetLocalizedString(m_LocalizedPercentageTextKey);
                if (!string.IsNullOrEmpty(printFormat))
                {
                    int percentageOff = ConfigurationManager.Instance.GetIntValue("SalePercentageOff", 0);
                    if (percentageOff > 0)
                    {
                        showingPercentages = true;
                        // The configured percentage fills the {0} slot of the localized format, so
                        // 30 is shown in place of {0}.
                        m_PercentageSaleText.UpdateText(string.Format(printFormat, percentageOff));
                    }
                }
            }

            m_PercentageSaleText.gameObject.SetActive(showingPercentages);

            if (m_StoreSaleText != null)
            {
                m_StoreSaleText.gameObject.SetActive(!showingPercentages);
            }
        }
    }
}
