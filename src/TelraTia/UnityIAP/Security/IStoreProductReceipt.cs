/*
 * A purchase receipt: the raw receipt text and the transaction ID read from it.
 */
namespace TelraTia.UnityIAP.Security
{
	public interface IStoreProductReceipt
	{
		string TransactionID { get; }

		string Receipt { get; }
	}
}
