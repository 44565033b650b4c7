/*
 * Base class for a purchasable product: it holds the product's IDs, the Unity IAP Product once
 * known, and links to bundles and store variants. Its price comes from whichever price
 * configurations are assigned, and its purchase count lives in SaveManager under a key built from
 * its ID. IsPurchased in the base asks whether any parent is purchased, and subclasses widen it
 * with receipts or counts. AllDefinitions gathers the definitions of the product and, recursively,
 * of all its variants.
 */
using System.Collections.Generic;
using TelraTia.UnityIAP.Localization;
using TelraTia.UnityIAP.Security;
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Products
{
	/// <summary>
	/// A product of the store. A product bought as part of a bundle (a parent) counts as purchased too.
	/// </summary>
	public abstract class StoreProduct
	{
		public enum eType
		{
			Consumable,
			NonConsumable,
			Subscription
		}

		/// <summary>
		/// For example, ID "UNLOCK_ALL" keeps its count under
		/// "StoreProduct_UNLOCK_ALL_PurchaseCount", so the count survives restarts and is shared by
		/// products with the same ID.
		/// </summary>
		private const string PURCHASE_COUNT_SAVE_KEY_FORMAT = "StoreProduct_{0}_PurchaseCount";

		private readonly string m_ID;
		private readonly string m_StoreSpecificID;
		private readonly List<StoreProduct> m_ChildProducts = new List<StoreProduct>();
		private readonly List<StoreProduct> m_ParentProducts = new List<StoreProduct>();
		private readonly List<StoreProduct> m_Variants = new List<StoreProduct>();
		private Product m_Product;

		protected StoreProduct(StoreProductConfiguration config)
		{
			m_ID = config.ProductID;
			// For a product built from configuration, the store-specific ID is the same as the
			// product ID.
			m_StoreSpecificID = config.ProductID;
		}

		protected StoreProduct(Product product)
		{
			m_ID = product.definition.id;
			m_StoreSpecificID = product.definition.storeSpecificId;
			m_Product = product;
		}

		public abstract eType Type { get; }

		public string ID
		{
			get { return m_ID; }
		}

		public string StoreSpecificID
		{
			get { return m_StoreSpecificID; }
		}

		public Product Product
		{
			get { return m_Product; }
		}

		public List<StoreProduct> ChildProducts
		{
			get { return m_ChildProducts; }
		}

		public List<StoreProduct> ParentProducts
		{
			get { return m_ParentProducts; }
		}

		public StoreLocale Locale { get; set; }

		public ProductPricesConfiguration PricingConfiguration { get; set; }

		public StandardizedPriceConfiguration StandardizedPriceConfig { get; set; }

		public string SegmentationGroupID { get; set; }

		public IStoreProductReceipt Receipt { get; set; }

		public int PurchaseCount
		{
			get { return SaveManager.Instance.Load(string.Format(PURCHASE_COUNT_SAVE_KEY_FORMAT, m_ID), 0); }
			// Every read and every write goes to SaveManager, so += performs one load and one
			// save.
			set { SaveManager.Instance.Save(string.Format(PURCHASE_COUNT_SAVE_KEY_FORMAT, m_ID), value); }
		}

		public decimal Price
		{
			get { return PricingConfiguration != null ? PricingConfiguration.GetPrice(m_ID) : 0m; }
		}

		public double StandardizedPrice
		{
			get { return StandardizedPriceConfig != null ? (double)StandardizedPriceConfig.GetPrice(m_ID) : 0.0; }
		}

		public virtual bool IsPurchased
		{
			// The check recurses through parents: a product counts as purchased when any bundle
			// above it is purchased, at any depth.
			get { return m_ParentProducts.Exists(parent => parent.IsPurchased); }
		}

		public ICollection<StoreProductDefinition> AllDefinitions
		{
			get
			{
				List<StoreProductDefinition> definitions = new List<StoreProductDefinition>();
				// The product's own definition comes first, followed by each variant's
				// definitions, depth first.
				definitions.Add(new StoreProductDefinition(m_ID, m_StoreSpecificID, ToProductType(Type)));

				foreach (StoreProduct variant in m_Variants)
				{
					definitions.AddRange(variant.AllDefinitions);
				}

				return definitions;
			}
		}

		public void SetProduct(Product product)
		{
			m_Product = product;
		}

		public bool HasVariant(string id)
		{
			// A match on either the generic ID or the store-specific ID counts.
			return m_Variants.Exists(variant => variant.ID == id || variant.StoreSpecificID == id);
		}

		public void AddVariant(StoreProduct variant)
		{
			m_Variants.Add(variant);
		}

		public void ClearVariants()
		{
			m_Variants.Clear();
		}

		/// <summary>
		/// Any type other than Consumable or Subscription maps to NonConsumable.
		/// </summary>
		private static ProductType ToProductType(eType type)
		{
			switch (type)
			{
				case eType.Consumable:
					return ProductType.Consumable;
				case eType.Subscription:
					return ProductType.Subscription;
				default:
					return ProductType.NonConsumable;
			}
		}
	}
}
