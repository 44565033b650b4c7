/*
 * Immutable record of a store account's country code, currency code and currency symbol, all fixed
 * in the constructor. StoreAnalytics reads the currency code from it when it logs a purchase.
 */
namespace TelraTia.UnityIAP.Localization
{
	/// <summary>
	/// The country and currency of the user's store account.
	/// </summary>
	public class StoreLocale
	{
		private readonly string m_CountryCode;
		private readonly string m_CurrencyCode;
		private readonly string m_CurrencySymbol;

		public StoreLocale(string countryCode, string currencyCode, string currencySymbol)
		{
			m_CountryCode = countryCode;
			m_CurrencyCode = currencyCode;
			m_CurrencySymbol = currencySymbol;
		}

		public string CountryCode
		{
			get { return m_CountryCode; }
		}

		public string CurrencyCode
		{
			get { return m_CurrencyCode; }
		}

		public string CurrencySymbol
		{
			get { return m_CurrencySymbol; }
		}
	}
}
