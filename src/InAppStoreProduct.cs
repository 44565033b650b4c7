using TelraTia.UnityIAP.Products;

/// <summary>
/// A store product as the store screens see it: ProductName is the pack's name, ProductId the ID in
/// the native store.
/// </summary>
public class InAppStoreProduct
{
    private readonly StoreProduct m_StoreProduct;

    public InAppStoreProduct(StoreProduct storeProduct)
    {
        m_StoreProduct = storeProduct;
    }

    public string ProductId
    {
        get { return m_StoreProduct.StoreSpecificID; }
    }

    public string ProductName
    {
        get { return m_StoreProduct.ID; }
    }

    public float Price
    {
        get { return (float)m_StoreProduct.Price; }
    }

    public bool IsUnlocked { get; set; }
}
