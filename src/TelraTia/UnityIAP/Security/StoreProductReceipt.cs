/*
 * Wraps the receipt string of a purchased product and reads its transaction ID once, when the
 * object is constructed.
 */
using System.Collections;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;

namespace TelraTia.UnityIAP.Security
{
	/// <summary>
	/// The receipt that Unity IAP gives a purchased product: {"Store": ..., "TransactionID": ..., "Payload": ...}.
	/// </summary>
	public class StoreProductReceipt : IStoreProductReceipt
	{
		private const string TRANSACTION_ID_KEY = "TransactionID";

		private readonly string m_Receipt;
		private readonly string m_TransactionID;

		public StoreProductReceipt(string receipt)
		{
			m_Receipt = receipt;
			// Text that is not a JSON object leaves the transaction ID empty instead of failing.
			Hashtable values = LandanoJson.jsonDecode(receipt) as Hashtable;
			m_TransactionID = values != null ? values.GetValue(TRANSACTION_ID_KEY, string.Empty) : string.Empty;
		}

		public string TransactionID
		{
			get { return m_TransactionID; }
		}

		public string Receipt
		{
			get { return m_Receipt; }
		}
	}
}
