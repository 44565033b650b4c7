/*
 * Builds a Google Play receipt either from a parsed store-receipt hashtable or from a
 * GooglePlayDebugPurchaseReceipt, filling the shared base fields and the Google-specific ones. The
 * developer payload is a JSON string parsed into sPayload. Assigning it through the
 * DeveloperPayload setter also copies its original purchase date into the base receipt. The
 * hashtable path reads every key before it runs the subscription-length and expiration steps, so
 * those steps see the fully loaded fields.
 */
namespace TelraTia.InAppStoreModule.Receipts
{
	using System;
	using System.Collections;

	using UnityEngine;

	using TelraTia;
	using TelraTia.JsonUtilities;
	using TelraTia.Extensions;
	using TelraTia.InAppStoreModule.Receipts.Debugging;
	using TelraTia.InAppStoreModule.Receipts.Debugging.Types;

	public class PlatformReceiptGooglePlay : PlatformReceipt
	{
		#region Nested Types

		/// <summary>
		/// Receipt keys match the field names in the store's receipt JSON, so their casing must
		/// stay as written. Payload keys name fields inside the developer payload JSON.
		/// </summary>
		private static class Keys
		{
			#region Nested Types

			public static class Payload
			{
				#region Constants

				public const string HASH = "Hash";
				
				public const string ORIGINAL_PURCHASE_DATE = "OriginalPurchaseDate";
				
				#endregion // Constants
			}

			public static class Receipt
			{
				#region Constants

				public const string ORDER_ID = "orderId";
				public const string PACKAGE_NAME = "packageName";
				public const string PRODUCT_ID = "productId";
				public const string PURCHASE_TIME = "purchaseTime";
				public const string PURCHASE_STATE = "purchaseState";
				public const string DEVELOPER_PAYLOAD = "developerPayload";
				public const string PURCHASE_TOKEN = "purchaseToken";
				
				public const string AUTO_RENEWING = "autoRenewing";
				public const string TYPE = "type";

				#endregion // Constants
			}

			#endregion // Nested Types
		}

		[Serializable]
		public struct sPayload
		{
			#region Fields

			[SerializeField]
			private string m_Hash;

			[SerializeField]
			private SerializableDateTime m_OriginalPurchaseDate;

			/// <summary>
			/// This field is not marked for serialization, so ToJson leaves it out. A payload
			/// rebuilt from that output through FromJson holds the new text here, not the first
			/// one.
			/// </summary>
			private string m_OriginalJson;
			#endregion //Fields

			#region Constructors
			public sPayload(string json)
			{
				// Every field gets a value before parsing because a struct constructor must assign
				// all of them. These values are also the result for null or empty input and for
				// JSON that parses to no entries.
				this.m_OriginalJson = json;
				this.m_Hash = string.Empty;
				this.m_OriginalPurchaseDate = new SerializableDateTime(default(DateTime));

				if (!string.IsNullOrEmpty(json))
				{
					var ht = json.hashtableFromJson();
					if (ht != null && ht.Count > 0)
					{
						// The text must match the default yyyy-MM-dd HH:mm:ss format that
						// SerializableDateTime parses. Text that fails to parse ends up as year 1.
						var originalPurchaseDateString = ht.GetValue(Keys.Payload.ORIGINAL_PURCHASE_DATE, string.Empty);

						if (!String.IsNullOrEmpty(originalPurchaseDateString))
						{
							this.m_OriginalPurchaseDate = new SerializableDateTime(originalPurchaseDateString);
						}

						this.m_Hash = ht.GetValue(Keys.Payload.HASH, string.Empty);
					}
				}
			}
			#endregion //Constructors

			#region Properties
			public string Hash
			{
				get
				{
					return this.m_Hash;
				}
			}
			
			/// <summary>
			/// Rebuilt from the stored parts on each read, with kind Local.
			/// </summary>
			public DateTime OriginalPurchaseDate
			{
				get
				{
					return this.m_OriginalPurchaseDate.ToDateTime();
				}
			}

			public string OriginalJson
			{
				get
				{
					return this.m_OriginalJson;
				}
			}
			#endregion // Properties

			#region Methods

			public static sPayload FromJson(string json)
			{
				return new sPayload(json);
			}

			/// <summary>
			/// Writes only m_Hash and m_OriginalPurchaseDate, since JsonUtility serializes public
			/// or [SerializeField] fields of a [Serializable] type.
			/// </summary>
			public string ToJson()
			{
				return JsonUtility.ToJson(this);
			}

			#endregion // Methods

		}

		/// <summary>
		/// LoadData compares these member names as text with the receipt's type value, so they must
		/// keep this exact lowercase spelling; "subs" marks a subscription.
		/// </summary>
		public enum ePurchaseType
		{
			subs

			, inapp
		}

		#endregion // Nested Types

		#region Fields

		[SerializeField]
		private string m_OrderId;

		[SerializeField]
		private string m_PackageName;

		/// <summary>
		/// Numeric state as the receipt gives it. Debug receipts supply eGooglePurchaseState cast
		/// to int, for example Refunded as 2.
		/// </summary>
		[SerializeField]
		private int m_PurchaseState;

		[SerializeField]
		private string m_PurchaseToken;

		[SerializeField]
		private bool m_AutoRenewing;

		[SerializeField]
		private sPayload m_DeveloperPayload;

		#endregion //Fields

		#region Constructors

		public PlatformReceiptGooglePlay(Hashtable data)
			: base(data)
		{
		}

		public PlatformReceiptGooglePlay(IDebugPurchaseReceipt data)
			: base(data)
		{

		}

		#endregion //Constructors

		#region Properties

		public string OrderId
		{
			get
			{
				return this.m_OrderId;
			}
		}

		public string PackageName
		{
			get
			{
				return this.m_PackageName;
			}
		}

		public int PurchaseState
		{
			get
			{
				return this.m_PurchaseState;
			}
		}

		public string PurchaseToken
		{
			get
			{
				return this.m_PurchaseToken;
			}
		}

		public bool AutoRenewing
		{
			get
			{
				return this.m_AutoRenewing;
			}
		}

		public sPayload DeveloperPayload
		{
			get
			{
				return this.m_DeveloperPayload;
			}

			// Private, so the payload and the base original purchase date are always set together.
			private set
			{
				this.m_DeveloperPayload = value;

				LoadPayload();
			}
		}
		#endregion // Properties

		#region Methods

		#region PlatformReceipt Overrides
		protected override void LoadData(IDebugPurchaseReceipt data)
		{
			// Only a GooglePlayDebugPurchaseReceipt is read. Any other debug receipt type, or
			// null, leaves every field at its default.
			var debugGooglePlayData = data as GooglePlayDebugPurchaseReceipt;
			if (debugGooglePlayData != null)
			{
				this.m_OrderId = debugGooglePlayData.TransactionID;
				this.m_PackageName = debugGooglePlayData.PackageName;
				this.m_ProductIdentifier = debugGooglePlayData.ProductID;
				this.m_PurchaseDate = debugGooglePlayData.PurchaseDate;
				this.m_PurchaseState = (int)debugGooglePlayData.PurchaseState;
				this.m_PurchaseToken = debugGooglePlayData.PurchaseToken;

				// Assigned through the property so that LoadPayload copies the payload's original
				// purchase date.
				this.DeveloperPayload = debugGooglePlayData.DeveloperPayload;
			}
		}

		protected override void LoadData(Hashtable data)
		{
			// Each key is optional, and an absent key leaves its field untouched.
			if (data.ContainsKey(Keys.Receipt.ORDER_ID)) this.m_OrderId = data[Keys.Receipt.ORDER_ID].ToString();
			if (data.ContainsKey(Keys.Receipt.PACKAGE_NAME)) this.m_PackageName = data[Keys.Receipt.PACKAGE_NAME].ToString();
			if (data.ContainsKey(Keys.Receipt.PRODUCT_ID)) this.m_ProductIdentifier = data[Keys.Receipt.PRODUCT_ID].ToString();
			if (data.ContainsKey(Keys.Receipt.PURCHASE_TIME))
			{
				// The number is converted by MillisecondsFromEpoch and then shifted to local time.
				// double.Parse uses the current culture and throws FormatException on non-numeric
				// text.
				var ms = double.Parse(data[Keys.Receipt.PURCHASE_TIME].ToString());
				this.m_PurchaseDate = ms.MillisecondsFromEpoch().ToLocalTime();
			}

			// int.Parse and bool.Parse throw FormatException on text they cannot read; bool.Parse
			// accepts True or False in any letter case.
			if (data.ContainsKey(Keys.Receipt.PURCHASE_STATE)) this.m_PurchaseState = int.Parse(data[Keys.Receipt.PURCHASE_STATE].ToString());
			if (data.ContainsKey(Keys.Receipt.DEVELOPER_PAYLOAD))
			{
				var payload = data[Keys.Receipt.DEVELOPER_PAYLOAD].ToString();
				this.DeveloperPayload = new sPayload(payload);
			}
			if (data.ContainsKey(Keys.Receipt.PURCHASE_TOKEN)) this.m_PurchaseToken = data[Keys.Receipt.PURCHASE_TOKEN].ToString();
			if (data.ContainsKey(Keys.Receipt.AUTO_RENEWING)) this.m_AutoRenewing = bool.Parse(data[Keys.Receipt.AUTO_RENEWING].ToString());
			// Compares against "subs" exactly and case-sensitively, so "inapp" or any other text
			// sets IsSubscription to false.
			if (data.ContainsKey(Keys.Receipt.TYPE)) this.m_IsSubscription = data[Keys.Receipt.TYPE].ToString().Equals(ePurchaseType.subs.ToString());

			// Runs after the product ID, type and purchase date are all in place.
			SetSubscriptionLength();
			SetGooglePlayExpirationDate();
		}

		#endregion // PlatformReceipt Overrides

		private void LoadPayload()
		{
			// Overwrites the base original purchase date with the payload's, which is year 1 when
			// the payload carried no date.
			this.m_OriginalPurchaseDate = m_DeveloperPayload.OriginalPurchaseDate;
		}

		private void SetGooglePlayExpirationDate()
		{
		}
		#endregion // Methods
	}
}
