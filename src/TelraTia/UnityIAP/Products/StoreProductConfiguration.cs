/*
 * Describes a product before it is built: its ID, its kind and the IDs of the other products that
 * buying it unlocks. Store builds one of these per pack, giving each bundle the names of the other
 * packs it holds.
 */
using System.Collections.Generic;

namespace TelraTia.UnityIAP.Products
{
	public class StoreProductConfiguration
	{
		private readonly string m_ProductID;
		private readonly StoreProduct.eType m_Type;
		private readonly IList<string> m_ProductsToUnlock;

		public StoreProductConfiguration(string productID, StoreProduct.eType type, IList<string> productsToUnlock)
		{
			m_ProductID = productID;
			m_Type = type;
			m_ProductsToUnlock = productsToUnlock;
		}

		public string ProductID
		{
			get { return m_ProductID; }
		}

		public StoreProduct.eType Type
		{
			get { return m_Type; }
		}

		/// <summary>
		/// The products that buying this one unlocks.
		/// </summary>
		public IList<string> ProductsToUnlock
		{
			get { return m_ProductsToUnlock; }
		}
	}
}
