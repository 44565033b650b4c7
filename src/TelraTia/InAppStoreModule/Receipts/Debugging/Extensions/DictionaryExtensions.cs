/*
 * Forwards GetValue to CollectionExtensions, so receipt code gets the same conversion rules in its
 * own namespace.
 */
namespace TelraTia.InAppStoreModule.Receipts.Debugging.Extensions
{
	using System.Collections;

	using TelraTia.Extensions;

	public static class DictionaryExtensions
	{
		public static T GetValue<T>(this IDictionary dictionary, string key, T defaultValue)
		{
			return CollectionExtensions.GetValue(dictionary, key, defaultValue);
		}
	}
}
