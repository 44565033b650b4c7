/*
 * A debug receipt's shared fields are read from a loose dictionary by FromDictionary and written
 * out by ToJson. ToJson lays out whatever GetJsonFields returns, so subclasses add store-specific
 * fields by overriding GetJsonFields and FromDictionary and calling the base versions.
 */
namespace TelraTia.InAppStoreModule.Receipts.Debugging
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Text;

	using TelraTia.InAppStoreModule.Receipts.Debugging.Extensions;
	using TelraTia.InAppStoreModule.Receipts.Debugging.Types;

	using UnityEngine;

	/// <summary>
	/// The fields that every store's debug receipt has. ToJson writes the values of GetJsonFields as
	/// they are, so each value is already JSON text.
	/// </summary>
	[Serializable]
	public abstract class DebugPurchaseReceipt : IDebugPurchaseReceipt
	{
		#region Constants

		private const string PRODUCT_ID_KEY = "ProductID";
		private const string TRANSACTION_ID_KEY = "TransactionID";
		private const string PURCHASE_DATE_KEY = "PurchaseDate";

		#endregion // Constants

		#region Fields

		[SerializeField]
		private string m_ProductID = string.Empty;

		[SerializeField]
		private string m_TransactionID = string.Empty;

		/// <summary>
		/// default(DateTime) serves as the "no date" value, both here and in FromDictionary.
		/// </summary>
		[SerializeField]
		private SerializableDateTime m_PurchaseDate = new SerializableDateTime(default(DateTime));

		#endregion // Fields

		#region Properties

		public DateTime PurchaseDate
		{
			get
			{
				return this.m_PurchaseDate.ToDateTime();
			}
			set
			{
				this.m_PurchaseDate = new SerializableDateTime(value);
			}
		}

		public string ProductID
		{
			get
			{
				return this.m_ProductID;
			}
			set
			{
				this.m_ProductID = value;
			}
		}

		public string TransactionID
		{
			get
			{
				return this.m_TransactionID;
			}
			set
			{
				this.m_TransactionID = value;
			}
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// A null dictionary leaves every field unchanged. A missing key resets that field to empty
		/// or to the default date.
		/// </summary>
		public virtual void FromDictionary(IDictionary dictionary)
		{
			if (dictionary != null)
			{
				this.m_ProductID = dictionary.GetValue(PRODUCT_ID_KEY, string.Empty);
				this.m_TransactionID = dictionary.GetValue(TRANSACTION_ID_KEY, string.Empty);
				string purchaseDate = dictionary.GetValue(PURCHASE_DATE_KEY, string.Empty);
				// A missing or empty date gives default(DateTime) instead of being parsed.
				this.m_PurchaseDate = string.IsNullOrEmpty(purchaseDate) ? new SerializableDateTime(default(DateTime)) : new SerializableDateTime(purchaseDate);
			}
		}

		/// <summary>
		/// Every line gets the indent, and field lines get two more spaces. With indentLength 2 the
		/// output is "  {", then "    \"ProductID\": \"x\"," and so on, then "  }". No comma
		/// follows the last field, and a receipt with no fields gives "{", an empty line, then "}".
		/// </summary>
		public string ToJson(int indentLength = 0)
		{
			string indent = new string(' ', indentLength);
			StringBuilder json = new StringBuilder();
			json.Append(indent).Append("{\n");

			bool isFirst = true;
			foreach (KeyValuePair<string, object> field in GetJsonFields())
			{
				if (!isFirst)
				{
					json.Append(",\n");
				}
				json.Append(indent).Append("  \"").Append(field.Key).Append("\": ").Append(field.Value);
				isFirst = false;
			}

			json.Append("\n").Append(indent).Append("}");
			return json.ToString();
		}

		protected virtual IDictionary<string, object> GetJsonFields()
		{
			IDictionary<string, object> fields = new Dictionary<string, object>();
			// The quotes added here make ToJson write these values as JSON strings.
			fields.Add(PRODUCT_ID_KEY, string.Format("\"{0}\"", this.m_ProductID));
			fields.Add(TRANSACTION_ID_KEY, string.Format("\"{0}\"", this.m_TransactionID));
			fields.Add(PURCHASE_DATE_KEY, string.Format("\"{0}\"", this.m_PurchaseDate.ToString()));
			return fields;
		}

		#endregion // Methods
	}
}
