using Landano.Advertisements.Configurations;

namespace Landano.Advertisements.Swrve
{
	/// <summary>
	/// Loaded under the key "SwrveAdvertisements"; only the base ad wrapper keys.
	/// </summary>
	public class SwrveAdConfiguration : AdWrapperConfiguration
	{
		private const string CONFIG_FILENAME = "SwrveAdvertisements";

		protected override string Key
		{
			get { return CONFIG_FILENAME; }
		}
	}
}
