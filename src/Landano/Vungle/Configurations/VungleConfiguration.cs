using Landano.Advertisements.Configurations;

namespace Landano.Vungle.Configurations
{
	/// <summary>
	/// Loaded under the key "Vungle"; only the base ad wrapper keys.
	/// </summary>
	public class VungleConfiguration : AdWrapperConfiguration
	{
		private const string CONFIG_FILENAME = "Vungle";

		protected override string Key
		{
			get { return CONFIG_FILENAME; }
		}
	}
}
