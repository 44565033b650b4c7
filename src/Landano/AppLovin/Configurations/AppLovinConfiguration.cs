using Landano.Advertisements.Configurations;

namespace Landano.AppLovin.Configurations
{
	/// <summary>
	/// Loaded under the key "AppLovin"; only the base ad wrapper keys.
	/// </summary>
	public class AppLovinConfiguration : AdWrapperConfiguration
	{
		private const string CONFIG_FILENAME = "AppLovin";

		protected override string Key
		{
			get { return CONFIG_FILENAME; }
		}
	}
}
