using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace TelraTia.JsonUtilities
{
	public static class JsonConvert
	{
		/// <summary>
		/// Every non-null leaf value of the JSON text, keyed by its path (e.g. "Locations[0].Id"), as
		/// JToken.SelectToken reads it.
		/// </summary>
		public static Dictionary<string, object> FlattenJson(string json)
		{
			var values = new Dictionary<string, object>();
			foreach (JToken token in JObject.Parse(json).Descendants())
			{
				var value = token as JValue;
				if (value != null && value.Value != null)
				{
					values[value.Path] = value.Value;
				}
			}
			return values;
		}
	}
}
