/*
 * Holds localization overwrites as a string-to-string map and moves them between a parsed JSON
 * hashtable, an ordered key/value list and a file on disk. FromHashtable builds an Entry from
 * parsed data, ToList shapes it for the JSON encoder, and ToFile writes the encoded text. The two
 * path properties name the same JSON file: SaveDir as an absolute path under Application.dataPath,
 * and LoadDir as a path relative to the project root. In the Unity editor both lead to the same
 * place.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TelraTia.JsonUtilities;
using UnityEngine;


namespace Localization
{
	public class LocalizationConfig
	{
		#region Nested Types

		public struct Entry
		{
			#region Constants

			/// <summary>
			/// A struct copy copies only the dictionary reference, so every copy of Empty shares
			/// this one map instance.
			/// </summary>
			public static readonly Entry Empty = new Entry()
			                                     {
			                                     	LocalizationOverwrites = new Dictionary<string, string>()
			                                     };

			#endregion // Constants

			#region Fields

			public Dictionary<string, string> LocalizationOverwrites;

			#endregion // Fields

			#region Methods

			/// <summary>
			/// Wraps the map in a one-pair list under the same key that FromHashtable reads, so a
			/// written file can be read back.
			/// </summary>
			public List<KeyValuePair<string, object>> ToList()
			{
				List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();

				list.Add(new KeyValuePair<string, object>("LocalizationOverwrites", LocalizationOverwrites));

				return list;
			}

			public static Entry FromHashtable(Hashtable table)
			{
				var result = Empty;
				// A fresh map replaces the one copied from Empty, so adding keys below never
				// writes into the shared Empty map.
				result.LocalizationOverwrites = new Dictionary<string, string>();

				// A missing key, or a value that is not a table, yields an Entry with an empty map
				// rather than a null one. Every key and value must be a string, or the casts throw
				// InvalidCastException.
				if (table.Contains("LocalizationOverwrites") && (table["LocalizationOverwrites"] is Hashtable))
				{
					Hashtable localizationOverwrites = table["LocalizationOverwrites"] as Hashtable;
					foreach (string key in localizationOverwrites.Keys)
					{
						result.LocalizationOverwrites.Add(key, (string)localizationOverwrites[key]);
					}
				}

				return result;
			}

			public static void ToFile(string filePath, Entry choosenEntry)
			{
				string fileContent = LandanoJson.jsonEncode(choosenEntry.ToList(), true, false);
				// Replaces any existing file at filePath.
				File.WriteAllText(filePath, fileContent);
			}

			#endregion // Methods

		}

		#endregion // Nested Types

		#region Constructors

		public LocalizationConfig()
		{
		}

		#endregion // Constructors

		#region Properties

		protected static string SaveDir
		{
			get
			{
				string returnValue = Path.Combine(Application.dataPath, "Resources");
				returnValue = Path.Combine(returnValue, "Configs");
				returnValue = Path.Combine(returnValue, "Localization_New.json");
				return returnValue;
			}
		}

		/// <summary>
		/// Resolved against the current working directory, which in the Unity editor is the project
		/// folder.
		/// </summary>
		protected static string LoadDir
		{
			get
			{
				string returnValue = Path.Combine("Assets", "Resources");
				returnValue = Path.Combine(returnValue, "Configs");
				returnValue = Path.Combine(returnValue, "Localization_New.json");
				return returnValue;
			}
		}
		#endregion // Properties

	}
}
