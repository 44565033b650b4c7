/*
 * Holds a price table keyed by product ID, plus an on/off switch, both read from the configuration
 * JSON under the keys "PriceMatrix" and "Enabled". LoadFromJsonFile replaces both values when a
 * file is given, and GetPrice reads the current table.
 */
using System;
using System.Collections;
using System.Globalization;
using TelraTia.Configurations;
using TelraTia.JsonUtilities;
using TelraTia.UnityIAP.Debugging;

namespace TelraTia.UnityIAP.Products
{
	//--------------------------------------------------------------------------------------------------
	public class StandardizedPriceConfiguration : SwrveDynamicConfiguration
	{
		////////////////////////////////////////////////////////////////////////
		#region Constants
		private const string CONFIG_FILENAME = "StandardizedPrice";
		#endregion

		////////////////////////////////////////////////////////////////////////
		#region Variables
		private Hashtable m_PriceMatrix = Defaults.PRICE_MATRIX;

		private bool m_Enabled = true;
		#endregion

		////////////////////////////////////////////////////////////////////////
		#region Class Methods
		protected override string Key { get { return CONFIG_FILENAME; } }

		protected override void LoadFromJsonFile(JSONFile jsonFile)
		{
			if (jsonFile != null)
			{
				// Until a file is loaded, the table is Defaults.PRICE_MATRIX, a single static
				// instance, so every instance still using the default shares the same empty table.
				m_PriceMatrix = jsonFile.GetObjectValue(Keys.PRICE_MATRIX, Defaults.PRICE_MATRIX) as Hashtable;

				m_Enabled = jsonFile.GetBoolValue(Keys.ENABLED, Defaults.ENABLED);
			}
		}
		#endregion

		////////////////////////////////////////////////////////////////////////
		#region Public Methods

		//Given the product ID it returns the product price from the standardized price matrix
		public decimal GetPrice(string productId)
		{
			// Zero is returned both when the configuration is disabled and when the ID is missing,
			// so callers cannot tell these cases apart from a listed price of zero.
			decimal price = 0.0m;

			if (m_Enabled)
			{
				if (m_PriceMatrix.Contains(productId))
				{
					// The stored value is turned into text and parsed with the invariant culture,
					// so 4.99 or "4.99" gives 4.99m whatever the device's decimal separator; a
					// value that is not numeric makes decimal.Parse throw FormatException.
					price = decimal.Parse(Convert.ToString(m_PriceMatrix[productId], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
				}
				else
				{
					Log.Error("Product Not found in the standardized price matrix");
				}
			}
			else
			{
				Log.Error("StandardizedPrice is disabled");
			}

			return price;
		}

		#endregion

		////////////////////////////////////////////////////////////////////////
		#region Defaults and Keys
		private static class Defaults
		{
			public const bool ENABLED = true;
			public static Hashtable PRICE_MATRIX = new Hashtable();
		}

		private static class Keys
		{
			public const string PRICE_MATRIX = "PriceMatrix";
			public const string ENABLED = "Enabled";
		}
		#endregion
	}
}
