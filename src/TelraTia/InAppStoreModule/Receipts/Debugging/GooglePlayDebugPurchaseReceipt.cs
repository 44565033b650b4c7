/*
 * Describes a Google Play purchase receipt that can be edited in the Unity inspector, read from a
 * dictionary and written out as JSON fields. FromDictionary fills the base fields first and then
 * reads the store-specific ones by the Keys constants, pairing each with its Defaults constant.
 * The developer payload arrives as JSON text and is parsed into
 * PlatformReceiptGooglePlay.sPayload. GetJsonFields extends the base field map with the same keys,
 * so written and read fields share names. PlatformReceiptGooglePlay reads this type through its
 * properties when it loads a debug receipt.
 */
namespace TelraTia.InAppStoreModule.Receipts.Debugging
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using TelraTia.InAppStoreModule.Receipts.Debugging.Extensions;

	using UnityEngine;

	[Serializable]
	public class GooglePlayDebugPurchaseReceipt : DebugPurchaseReceipt
	{
		#region Nested Types

		/// <summary>
		/// DEVELOPER_PAYLOAD is an empty JSON object. It still passes through sPayload parsing,
		/// which skips reading fields whenever the parse yields null or no entries.
		/// </summary>
		public static class Defaults
		{
			#region Constants

			public const string DEVELOPER_PAYLOAD = "{}";
			public const GooglePlayDebugPurchaseReceipt.eGooglePurchaseState PURCHASE_STATE = GooglePlayDebugPurchaseReceipt.eGooglePurchaseState.Purchased;
			public const string PACKAGE_NAME = "";
			public const string PURCHASE_TOKEN = "";

			#endregion // Constants
		}

		public static class Keys
		{
			#region Constants

			public const string DEVELOPER_PAYLOAD = "DeveloperPayload";
			public const string PACKAGE_NAME = "PackageName";
			public const string PURCHASE_STATE = "PurchaseState";
			public const string PURCHASE_TOKEN = "PurchaseToken";

			#endregion // Constants
		}

		/// <summary>
		/// Order matters: PlatformReceiptGooglePlay stores this as an int, so Purchased is 0,
		/// Cancelled 1 and Refunded 2. Reordering the members changes those stored numbers.
		/// </summary>
		public enum eGooglePurchaseState
		{
			Purchased

			, Cancelled

			, Refunded
		}

		#endregion // Nested Types

		#region Fields

		[SerializeField]
		[HeaderAttribute("Store-Specific Receipt Details")]
		[Tooltip("The purchase state of the order (i.e., \"Cancelled\", \"Purchased\", \"Refunded\").")]
		private eGooglePurchaseState m_PurchaseState;

		[SerializeField]
		[Tooltip("A string payload set when making a purchase")]
		private PlatformReceiptGooglePlay.sPayload m_DeveloperPayload;

		[Tooltip("The name of the application package from which the purchase originated.")]
		[SerializeField]
		private string m_PackageName = string.Empty;

		[Tooltip("A token that uniquely identifies a purchase for a given item and user pair.")]
		[SerializeField]
		private string m_PurchaseToken = string.Empty;

		#endregion // Fields

		#region Properties

		public eGooglePurchaseState PurchaseState
		{
			get
			{
				return this.m_PurchaseState;
			}
			set
			{
				this.m_PurchaseState = value;
			}
		}

		public string PackageName
		{
			get
			{
				return this.m_PackageName;
			}
			set
			{
				this.m_PackageName = value;
			}
		}

		public string PurchaseToken
		{
			get
			{
				return this.m_PurchaseToken;
			}
			set
			{
				this.m_PurchaseToken = value;
			}
		}
		public PlatformReceiptGooglePlay.sPayload DeveloperPayload
		{
			get
			{
				return this.m_DeveloperPayload;
			}
			set
			{
				this.m_DeveloperPayload = value;
			}
		}

		#endregion // Properties

		#region Methods

		#region IDebugPurchaseReceipt Overrides

		public override void FromDictionary(IDictionary dictionary)
		{
			base.FromDictionary(dictionary);

			// With a null dictionary only the base call runs, and the store-specific fields keep
			// their current values.
			if (dictionary != null)
			{
				this.m_PurchaseState = dictionary.GetValue(Keys.PURCHASE_STATE, Defaults.PURCHASE_STATE);
				this.m_PackageName = dictionary.GetValue(Keys.PACKAGE_NAME, Defaults.PACKAGE_NAME);
				this.m_PurchaseToken = dictionary.GetValue(Keys.PURCHASE_TOKEN, Defaults.PURCHASE_TOKEN);
				// The payload is read as raw JSON text and parsed by the sPayload constructor. An
				// empty string leaves an empty hash and a year-1 original purchase date.
				string developerPayload = dictionary.GetValue(Keys.DEVELOPER_PAYLOAD, Defaults.DEVELOPER_PAYLOAD);
				this.m_DeveloperPayload = new PlatformReceiptGooglePlay.sPayload(developerPayload);
			}
		}

		#endregion // IDebugPurchaseReceipt Overrides

		#region JSON Overrides

		protected override IDictionary<string, object> GetJsonFields()
		{
			IDictionary<string, object> _FieldDic = base.GetJsonFields();

			// Each value is stored already wrapped in quotes as literal JSON text; for example, a
			// Refunded state becomes the text "Refunded" with its quotes. The enum is written by
			// name here, while PlatformReceiptGooglePlay keeps it as a number.
			_FieldDic.Add(Keys.PACKAGE_NAME, string.Format("\"{0}\"", this.m_PackageName));
			_FieldDic.Add(Keys.PURCHASE_STATE, string.Format("\"{0}\"", this.m_PurchaseState.ToString()));
			_FieldDic.Add(Keys.PURCHASE_TOKEN, string.Format("\"{0}\"", this.m_PurchaseToken));

			// The payload is serialized again through JsonUtility, which writes the hash and
			// original purchase date but not the original JSON text. The field is added only when
			// that result is non-empty.
			string developerPayload = this.m_DeveloperPayload.ToJson();
			if (!string.IsNullOrEmpty(developerPayload))
			{
				_FieldDic.Add(Keys.DEVELOPER_PAYLOAD, string.Format("\"{0}\"", developerPayload));
			}

			return _FieldDic;
		}
		
		#endregion // JSON Overrides
		#endregion // Methods
	}
}
