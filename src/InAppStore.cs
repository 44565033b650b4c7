using System;
using System.Collections.Generic;
using TelraTia.PackDefinitionModule;
using TelraTia.StoreFront.Configurations;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Localization;
using TelraTia.UnityIAP.Products;

/// <summary>
/// The store as the store screens see it: the products by ID, whether each is unlocked, prices and
/// sales. Observers are told the ID of each product bought.
/// </summary>
public class InAppStore : Singleton<InAppStore>, ISubject
{
    private const string SALE_PERCENTAGE_OFF_CONFIG_KEY = "SalePercentageOff";

    private readonly BaseSubject m_BaseSubject;
    private readonly Dictionary<string, InAppStoreProduct> m_StoreProducts = new Dictionary<string, InAppStoreProduct>();

    public event Action<string> m_PurchaseSucceeded;

    public InAppStore()
    {
        m_BaseSubject = new BaseSubject(this);
    }

    public Dictionary<string, InAppStoreProduct> StoreProducts
    {
        get { return m_StoreProducts; }
    }

    public bool DisplayPrice
    {
        get { return StoreFrontConfiguration.Instance == null || StoreFrontConfiguration.Instance.ShouldDisplayPrices; }
    }

    /// <summary>
    /// Empty until the store reports the user's country.
    /// </summary>
    public string StoreCountry
    {
        get { return StoreLocalization.Locale != null ? StoreLocalization.Locale.CountryCode : string.Empty; }
    }

    protected override void Initialize()
    {
        foreach (StoreProduct product in SingletonComponent<Store>.Instance.Products)
        {
            m_StoreProducts[product.ID] = new InAppStoreProduct(product);
        }

        Store.PurchaseSucceeded += OnPurchaseSucceeded;
    }

    public string GetCurrencySymbol()
    {
        return StoreLocalization.Locale != null ? StoreLocalization.Locale.CurrencySymbol : string.Empty;
    }

    public InAppStoreProduct GetProduct(string productID)
    {
        InAppStoreProduct product;
        m_StoreProducts.TryGetValue(productID, out product);
        return product;
    }

    /// <summary>
    /// The product of a pack, with IsUnlocked up to date; null when no pack has that name.
    /// </summary>
    public InAppStoreProduct GetUnlockableProduct(string packName)
    {
        InAppStoreProduct product = GetProduct(packName);

        if (product == null || Singleton<PackDefinition>.Instance.GetPack(packName) == null)
        {
            return null;
        }

        product.IsUnlocked = LockableItem.IsPackUnlocked(packName);
        return product;
    }

    public bool IsProductUnlocked(string productID)
    {
        return LockableItem.IsPackUnlocked(productID);
    }

    /// <summary>
    /// Every product is on sale while the configuration gives a percentage off.
    /// </summary>
    public bool IsOnSale(string productID)
    {
        return GetProduct(productID) != null && GetSalePercentageOff() > 0;
    }

    /// <summary>
    /// The price before the sale's percentage off; 0 when there is no sale.
    /// </summary>
    public float GetOriginalSalePrice(InAppStoreProduct product)
    {
        int percentageOff = GetSalePercentageOff();

        if (product == null || percentageOff <= 0 || percentageOff >= 100)
        {
            return 0f;
        }

        return product.Price * 100f / (100 - percentageOff);
    }

    public void RegisterObserver(IObserver observer)
    {
        m_BaseSubject.RegisterObserver(observer);
    }

    public void UnregisterObserver(IObserver observer)
    {
        m_BaseSubject.UnregisterObserver(observer);
    }

    public void NotifyObservers(object args = null)
    {
        m_BaseSubject.NotifyObservers(args);
    }

    private static int GetSalePercentageOff()
    {
        return ConfigurationManager.Instance.GetIntValue(SALE_PERCENTAGE_OFF_CONFIG_KEY, 0);
    }

    private void OnPurchaseSucceeded(StoreProduct product)
    {
        NotifyObservers(product.ID);

        if (m_PurchaseSucceeded != null)
        {
            m_PurchaseSucceeded(product.ID);
        }
    }
}
