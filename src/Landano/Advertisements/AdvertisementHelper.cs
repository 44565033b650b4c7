using System;

namespace Landano.Advertisements
{
	/// <summary>
	/// The game's front for its ad services. Initialize and the services come with the ad modules;
	/// until the helper is initialized it shows no ads.
	/// </summary>
	public static class AdvertisementHelper
	{
		/// <summary>
		/// Set by the game: whether the player has finished the free part of the game, before which
		/// a service whose configuration says so shows no ads.
		/// </summary>
		public static Func<bool> IsFreeLoopCompleted { get; set; }

		public static bool Initialized { get; private set; }

		/// <summary>
		/// A telemetry event may trigger an interstitial at the location of its name once the helper
		/// is initialized with its services; before that nothing is shown.
		/// </summary>
		public static void ShowTelemetryInterstitial(string eventName, string source)
		{
			if (!Initialized)
			{
				return;
			}
		}
	}
}
