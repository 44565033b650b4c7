using System;

namespace TelraTia.UnityIAP.UI
{
	/// <summary>
	/// Store events the game may answer; a purchase made from a cross-promotion passes its product ID.
	/// </summary>
	public static class StoreEventNotifications
	{
		public static Action<string> PurchaseSucceededWithCrossPromo { get; set; }
	}
}
