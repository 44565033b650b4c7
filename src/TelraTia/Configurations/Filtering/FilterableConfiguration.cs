namespace TelraTia.Configurations.Filtering
{
	/// <summary>
	/// A dynamic configuration that is not laid over by Swrve.
	/// </summary>
	public abstract class FilterableConfiguration : DynamicConfiguration
	{
	}
}
