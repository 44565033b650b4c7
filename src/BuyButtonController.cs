/*
 * Shows either a price or a localized buy label on a buy button, and shows or hides the
 * original-price, crossout and discount elements that go with a sale. The public UpdateBuyText
 * reads the current price, sale state and currency symbol from InAppStore and builds display
 * strings. It hands them to the private overload, which writes every label and sets which sale
 * elements are active. ToggleBuyButtonVisibility hides the button parts and clears the texts
 * through that same overload.
 */
using UnityEngine;

public class BuyButtonController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_BuyButtonComponents;

    [SerializeField]                                                 
    private GameObject m_SaleTag;

    [SerializeField]
    private BoundedText m_PriceTagText;

    [SerializeField]
    private BoundedText m_PriceTagTextShadow;

    [SerializeField]
    private GameObject m_OriginalPriceTag;

    [SerializeField]
    private BoundedText m_OriginalPrice;

    [SerializeField]
    private LandanoSprite m_OriginalPriceCrossout;

    [SerializeField]
    private GameObject m_DiscountTag;

    [SerializeField]
    private BoundedText m_DiscountText;

    public void ToggleBuyButtonVisibility(bool showButton = true)
    {
        foreach (GameObject buyButtonComponent in m_BuyButtonComponents)
        {
            buyButtonComponent.SetActive(showButton);
        }

        //clear the text if we are hiding the button
        if (!showButton)
        {
            // With null text and no original price, the labels are blanked and the original-price
            // and discount elements are turned off.
            UpdateBuyText(null, null, 0);
        }
    }

    /// <summary>
    /// Toggle the sale tag visibility that appears next to the buy button.
    /// </summary>
    public void ToggleSaleTagVisibility(bool showTag = true)
    {
        m_SaleTag.SetActive(showTag);
    }

    public void UpdateBuyText(InAppStoreProduct product)
    {
        // The real price is used only when the internet is reachable, the store allows prices to
        // be shown, and a product with a non-zero price is given; otherwise the localized buy
        // label is shown.
        if (LandanoInternetReachability.Instance.IsInternetReachable && 
            InAppStore.Instance.DisplayPrice && product != null && product.Price != 0)
        {
            string price = InAppStore.Instance.GetCurrencySymbol() + product.Price.ToString();
            string originalPrice = null;
            int discount = 0;

            if (InAppStore.Instance.IsOnSale(product.ProductName))
            {
                float originalSalePrice = (float)InAppStore.Instance.GetOriginalSalePrice(product);
                if (originalSalePrice > 0)
                {
                    // The percentage is truncated before subtracting, so the discount rounds up: a
                    // price of 1.49 against 2.99 gives 49.83, cast to 49, so the discount is 51.
                    discount = (100) - (int)(100f * (float)product.Price / originalSalePrice);
                }

                originalPrice = originalSalePrice.ToString("F2");
                // If the original price formats as "0.00" or no store country is set, it is
                // dropped and only the current price is shown.
                if (originalPrice == "0.00" || string.IsNullOrEmpty(InAppStore.Instance.StoreCountry))
                {
                    originalPrice = null;
                }
                else
                {
                    originalPrice = InAppStore.Instance.GetCurrencySymbol() + originalPrice;
                }
            }

            UpdateBuyText(price, originalPrice, discount);
        }
        else
        {
            UpdateBuyText(LocalizationManager.Instance.GetLocalizedString("STORE_BUY_BTN"), null, 0);
        }
    }

    private void UpdateBuyText(string text, string originalPrice, int discount)
    {
        // The original-price, crossout and discount elements all depend on a non-empty original
        // price string.
        bool areListingPriceComponentsActive = !string.IsNullOrEmpty(originalPrice);

        m_PriceTagText.UpdateText(text);
        if (m_PriceTagTextShadow != null)
        {
            m_PriceTagTextShadow.UpdateText(text);
        }

        if (null != m_OriginalPrice)
        {
            if(m_OriginalPriceTag != null)
            {
                m_OriginalPriceTag.SetActive(areListingPriceComponentsActive);
            }

            m_OriginalPrice.gameObject.SetActive(areListingPriceComponentsActive);
            if (areListingPriceComponentsActive)
            {
                m_OriginalPrice.UpdateText(originalPrice);

                if (null != m_OriginalPriceCrossout)
                {
                    m_OriginalPriceCrossout.gameObject.SetActive(true);
                }
            }
        }

        if (null != m_DiscountTag)
        {
            // A sale with a discount of 0 still shows the original price but hides the discount
            // tag.
            m_DiscountTag.SetActive(areListingPriceComponentsActive && discount != 0);
        }

        if (null != m_DiscountText)
        {
            m_DiscountText.gameObject.SetActive(areListingPriceComponentsActive && discount != 0);
            // The text is written even when the label is hidden, so it may read "-0%".
            var discountAsText = "-" + discount.ToString() + "%";
            m_DiscountText.UpdateText(discountAsText);
        }
    }
}
