/*
 * Accepts both input shapes but loads nothing from either, leaving every inherited field at its
 * default: a null product identifier, default dates and both flags false.
 */
namespace TelraTia.InAppStoreModule.Receipts
{
	using System.Collections;

	using TelraTia;

	using TelraTia.Extensions;

	using TelraTia.InAppStoreModule.Receipts.Debugging;

	public class PlatformReceiptDefault : PlatformReceipt
	{
		#region Constructors

		public PlatformReceiptDefault(Hashtable data)
			: base(data)
		{

		}

		public PlatformReceiptDefault(IDebugPurchaseReceipt data)
			: base(data)
		{

		}

		#endregion //Constructors

		#region Methods

		#region PlatformReceipt Overrides

		protected override void LoadData(IDebugPurchaseReceipt data)
		{

		}

		protected override void LoadData(Hashtable data)
		{

		}

		#endregion

		#endregion // Methods
	}
}
