/*
 * Base for store receipts: holds the fields common to every platform and exposes them read-only.
 * Each constructor hands its input straight to the abstract LoadData, so a subclass override runs
 * inside the base constructor, before that subclass's own constructor body. Subclasses set the
 * protected fields and can call CheckForDebugSubscription to flag subscriptions by product
 * identifier.
 */
namespace TelraTia.InAppStoreModule.Receipts
{
	using System;
	using System.Collections;
	using System.Text.RegularExpressions;

	using UnityEngine;

	using TelraTia.InAppStoreModule.Receipts.Debugging;
	using TelraTia.InAppStoreModule.Receipts.Enums;

	public abstract class PlatformReceipt
	{
		#region Fields

		private const string PRODUCT_ID_PATTERN = @"(?<months>\d+)month(s)?(.trial(?<trialdays>\d+))?";

		protected string m_ProductIdentifier;
		protected DateTime m_PurchaseDate;
		protected DateTime m_OriginalPurchaseDate;
		protected DateTime m_SubscriptionExpirationDate;
		protected eSubscriptionLength m_SubscriptionLength;

		protected bool m_WasCancelled = false;
		protected bool m_IsSubscription = false;

		/// <summary>
		/// Unanchored, so it matches anywhere in the identifier. For example, "game.3months.trial7"
		/// matches with months 3 and trialdays 7, and "game.1month" matches without the trial
		/// group.
		/// </summary>
		private static readonly Regex SUBSCRIPTION_PRODUCT_REGEX = new Regex(@"(?<months>\d+)month(s)?(.trial(?<trialdays>\d+))?");

		#endregion //Fields

		#region Methods

		protected abstract void LoadData(Hashtable data);
		protected abstract void LoadData(IDebugPurchaseReceipt data);

		public PlatformReceipt(Hashtable data)
		{
			LoadData(data);
		}

		public PlatformReceipt(IDebugPurchaseReceipt data)
		{
			LoadData(data);
		}

		#endregion //Methods

		#region Properties
		public string ProductIdentifier
		{
			get
			{
				return this.m_ProductIdentifier;
			}
		}

		public DateTime PurchaseDate
		{
			get
			{
				return this.m_PurchaseDate;
			}
		}

		public DateTime OriginalPurchaseDate
		{
			get
			{
				return this.m_OriginalPurchaseDate;
			}
		}

		public DateTime SubscriptionExpirationDate
		{
			get
			{
				return this.m_SubscriptionExpirationDate;
			}
		}

		public eSubscriptionLength SubscriptionLength
		{
			get
			{
				return this.m_SubscriptionLength;
			}
		}

		public bool WasCancelled
		{
			get
			{
				return this.m_WasCancelled;
			}
		}
		public bool IsSubscription
		{
			get
			{
				return this.m_IsSubscription;
			}
		}
		#endregion // Properties

		#region Methods

		protected void CheckForDebugSubscription()
		{
			// A null identifier makes Regex.IsMatch throw ArgumentNullException, so this must run
			// after m_ProductIdentifier is set.
			this.m_IsSubscription = SUBSCRIPTION_PRODUCT_REGEX.IsMatch(this.m_ProductIdentifier);
		}

		protected void SetSubscriptionLength()
		{
			if (IsSubscription)
			{

			}
		}

		#endregion // Methods
	}
}
