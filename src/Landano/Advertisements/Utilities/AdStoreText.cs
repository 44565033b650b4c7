/*
 * Chooses the localization key for the remove-ads store text once, in Awake, and applies it to a
 * LocalizedText. That component comes from the inspector field or, failing that, from the same
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Landano.Advertisements.Utilities
{
    public class AdStoreText : MonoBehaviour
    {
        private const string ADVERTISEMENT_REMOVES_ADS = "ADVERTISEMENT_REMOVES_ADS";
        private const string ADVERTISEMENT_TOGGLE_REMOVES_ADS = "ADVERTISEMENT_TOGGLE_REMOVES_ADS";

        [SerializeField]
        private LocalizedText m_LocalizedText;

        private void Awake()
        {
            if (m_LocalizedText == null)
            {
                // If no LocalizedText is found here either, no key is set.
                m_LocalizedText = GetComponent<LocalizedText>();
            }

            if (m_LocalizedText != null)
            {
                m_LocalizedText.SetKey(GetLocalizedKey());
            }
        }

        /// <summary>
        /// A non-empty override key from the configuration takes priority; otherwise the toggle
        /// wording is used when ads can be toggled, and the plain wording in every other case.
        /// </summary>
        private string GetLocalizedKey()
        {
            if (!string.IsNullOrEmpty(AdvertisementHelper.Configuration.RemoveAdsBannerOverrideKey))
            {
                return AdvertisementHelper.Configuration.RemoveAdsBannerOverrideKey;
            }

            if (AdvertisementHelper.CanToggleAdvertisement())
            {
                return ADVERTISEMENT_TOGGLE_REMOVES_ADS;
            }

            return ADVERTISEMENT_REMOVES_ADS;
        }
    }
}
