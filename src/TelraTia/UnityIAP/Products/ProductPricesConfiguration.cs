/*
 * Loads a price table from the dynamic configuration named "ProductPrices" and looks prices up by
 * product ID.
 */
using System.Collections;
using System.Globalization;
using TelraTia.Configurations;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;

namespace TelraTia.UnityIAP.Products
{
	/// <summary>
	/// Product prices by product ID: {"Prices": {"UNLOCK_ALL": 4.99, ...}}. A product not listed costs 0.
	/// </summary>
	public class ProductPricesConfiguration : SwrveDynamicConfiguration
	{
		private const string CONFIG_FILENAME = "ProductPrices";
		private const string PRICES_KEY = "Prices";

		private Hashtable m_Prices = new Hashtable();

		protected override string Key
		{
			get { return CONFIG_FILENAME; }
		}

		public decimal GetPrice(string productID)
		{
			object price = m_Prices[productID];
			// The stored value is converted with the invariant culture, so a string "4.99" also
			// reads as 4.99m whatever the device locale.
			return price != null ? System.Convert.ToDecimal(price, CultureInfo.InvariantCulture) : 0m;
		}

		protected override void LoadFromJsonFile(JSONFile jsonFile)
		{
			// A load replaces the whole table. With no "Prices" entry, every product costs 0.
			m_Prices = jsonFile.Values.GetValue(PRICES_KEY, new Hashtable());
		}
	}
}
