/*
 * Reports a completed store purchase to LandanoTelemetry as an IAP event, using the product's
 * configured price. A missing locale or receipt is replaced with empty strings for the currency,
 * receipt and transaction ID.
 */
using TelraTia.Telemetry;
using TelraTia.UnityIAP.Products;

namespace TelraTia.UnityIAP.Analytics
{
	public static class StoreAnalytics
	{
		public static void LogPurchase(StoreProduct product)
		{
			string currency = product.Locale != null ? product.Locale.CurrencyCode : string.Empty;
			string receipt = product.Receipt != null ? product.Receipt.Receipt : string.Empty;
			string transactionID = product.Receipt != null ? product.Receipt.TransactionID : string.Empty;

			LandanoTelemetry.LogIAPEvent(product.ID, (double)product.Price, currency, receipt, transactionID);
		}
	}
}
