// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in that answers unpaid. Products have no receipt and purchases fail; only a test may mark a product paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId ?? id; this.type = type; }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public override bool Equals(object obj) { ProductDefinition other = obj as ProductDefinition; return other != null && other.id == id; }
        public override int GetHashCode() { return id.GetHashCode(); }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; private set; }
        public bool hasReceipt { get { return receipt != null; } }
        public string receipt { get { return StandInBilling.IsPaid(definition.id) ? "{\"Store\":\"StandIn\",\"TransactionID\":\"test-" + definition.id + "\",\"Payload\":\"\"}" : null; } }
    }

    public class ProductCollection
    {
        private readonly Product[] m_Products;
        internal ProductCollection(Product[] products) { m_Products = products; }

        public Product[] all { get { return m_Products; } }
        public Product WithID(string id) { return Array.Find(m_Products, p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        /// <summary>
        /// The modules are ignored here; in Unity they choose the store to use.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { m_Products.Add(new ProductDefinition(id, type)); return this; }
        public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products) { m_Products.AddRange(products); return this; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = builder.m_Products.ConvertAll(d => new Product(d));
            // Initialization completes inside this call with OnInitialized and never reports
            // OnInitializeFailed, whereas Unity IAP initializes asynchronously and calls back
            // later.
            listener.OnInitialized(new StandInBilling(new ProductCollection(products.ToArray()), listener), new StandInBilling(null, null));
        }
    }

    public class StandInBilling : IStoreController, IExtensionProvider
    {
        private static readonly HashSet<string> s_Paid = new HashSet<string>();
        private readonly IStoreListener m_Listener;

        internal StandInBilling(ProductCollection products, IStoreListener listener) { this.products = products; m_Listener = listener; }

        // Only a test may call this: it marks a product as bought, so it gets a receipt and its purchase succeeds.
        internal static void MarkPaidForTest(string productId) { s_Paid.Add(productId); }

        internal static bool IsPaid(string productId) { return s_Paid.Contains(productId); }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }

        public void InitiatePurchase(Product product)
        {
            if (product == null) return;
            Debug.Log("Purchasing stand-in: purchase of " + product.definition.id + (IsPaid(product.definition.id) ? " succeeded (marked paid by a test)" : " failed: unpaid"));
            if (IsPaid(product.definition.id)) m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            else m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>
        /// Empty here, and ProcessPurchase's result is not kept, so a purchase left Pending is
        /// never tracked; in Unity, Pending keeps the transaction open until this is called.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) { }
    }
}
