using System.Collections;

namespace TelraTia.JsonUtilities
{
	public static class JsonExtensions
	{
		/// <summary>
		/// Null when the text is not a JSON object.
		/// </summary>
		public static Hashtable hashtableFromJson(this string json)
		{
			return LandanoJson.jsonDecode(json) as Hashtable;
		}

		public static string toJson(this Hashtable table, bool sortKeysAlphabetically = false)
		{
			return LandanoJson.jsonEncode(table, false, sortKeysAlphabetically);
		}

		public static bool isValidJson(this string json)
		{
			return LandanoJson.jsonDecode(json) != null;
		}
	}
}
