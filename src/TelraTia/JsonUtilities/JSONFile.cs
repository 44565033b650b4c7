using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using Swrve.ResourceManager;

namespace TelraTia.JsonUtilities
{
	/// <summary>
	/// JSON file.
	/// </summary>
	public class JSONFile : ScriptableObject
	{
		/// <summary>
		/// JSON Hash Key.
		/// </summary>
		public const string HASH_KEY = ":hash";

		private const string DEBUDGE_TAG = "JSONFile";

		private const string RESOURCES_FILE_PATH = "Configs/";
		private const string PACK_DEFINITION_FILE_KEY = "PackDefinition";
		/// <summary>
		/// Number regex.
		/// </summary>
		private static readonly Regex m_NumberRegex = new Regex(@"(\d+)");
		/// <summary>
		/// ArrayList regex.
		/// </summary>
		private static readonly Regex m_ArrayListEntryRegex = new Regex(@"ArrayList[\[](\d+)[\]]");
		/// <summary>
		/// ArrayList suffix regex.
		/// </summary>
		private static readonly Regex m_ArrayListSuffixRegex = new Regex(@"[\[](\d+)[\]]");

		public string m_LastJsonDataBeforeParse;
		public string m_LastJsonDataAfterParse;

		private Hashtable m_Values;
		private string m_DataFilePath = string.Empty;
		private string m_FileKey = string.Empty;

		public Hashtable Values
		{
			get { return m_Values ?? (m_Values = new Hashtable()); }
			set { m_Values = value; }
		}

		public string FileKey
		{
			get { return m_FileKey; }
			set { m_FileKey = value; }
		}

		protected virtual void OnDestroy()
		{
			if (m_Values != null)
			{
				m_Values.Clear();
				m_Values = null;
			}
		}

		public static string DefaultPathWithKey(string key, bool appendPlatform = true)
		{
			string postfix = string.Empty;
#if UNITY_ANDROID
			postfix = "_GooglePlay";
#elif UNITY_IOS
			postfix = "_AppStore";
#elif UNITY_STANDALONE
			postfix = "_PC";
#else
			postfix = "_GooglePlay";
#endif
			if (!string.IsNullOrEmpty(UniqueProjectIdentifier.GlobalIdentifier))
			{
				postfix += "_" + UniqueProjectIdentifier.GlobalIdentifier;
			}

			if (appendPlatform && CheckResourcesFileExists(Path.Combine(RESOURCES_FILE_PATH, key + postfix)))
			{
				return Path.Combine(RESOURCES_FILE_PATH, key + postfix);
			}
			else if (CheckResourcesFileExists(Path.Combine(RESOURCES_FILE_PATH, key)))
			{
				return Path.Combine(RESOURCES_FILE_PATH, key);
			}

			return null;
		}

		public void Initialize(string filePath)
		{
			if (!string.IsNullOrEmpty(filePath))
			{
				m_DataFilePath = filePath;

				string fileName = Path.GetFileNameWithoutExtension(filePath);
				string[] fileNames = fileName.Split('_');
				if (fileNames.Length > 0)
				{
					m_FileKey = fileNames[0];
				}

				if (filePath.StartsWith(RESOURCES_FILE_PATH))
				{
					ParseDataFromResources();
				}
				else
				{
					ParseDataFromFile();
				}
			}
		}

		public void ParseFromString(string jsonString)
		{
			if (!string.IsNullOrEmpty(jsonString))
			{
				ParseData(jsonString);
			}
		}

		#region GET Methods
		/// <summary>
		/// Gets the string value.
		/// </summary>
		/// <returns>The string value.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		public string GetStringValue(string key, string defaultValue = "")
		{
			var value = defaultValue;
			if (m_Values != null && m_Values.ContainsKey(key))
			{
				value = (string)m_Values[key];
			}
			return value;
		}

		/// <summary>
		/// Gets the int value.
		/// </summary>
		/// <returns>The int value.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		public int GetIntValue(string key, int defaultValue = 0)
		{
			var value = defaultValue;
			if (m_Values != null && m_Values.ContainsKey(key))
			{
				value = (int)((double)m_Values[key]);
			}
			return value;
		}

		/// <summary>
		/// Gets the float value.
		/// </summary>
		/// <returns>The float value.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		public float GetFloatValue(string key, float defaultValue = 0.0f)
		{
			var value = defaultValue;
			if (m_Values != null && m_Values != null && m_Values.ContainsKey(key))
			{
				value = (float)((double)m_Values[key]);
			}
			return value;
		}

		/// <summary>
		/// Gets the bool value.
		/// </summary>
		/// <returns>The bool value.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		public bool GetBoolValue(string key, bool defaultValue = false)
		{
			var value = defaultValue;
			if (m_Values != null && m_Values.ContainsKey(key))
			{
				value = (bool)m_Values[key];
			}
			return value;
		}

		/// <summary>
		/// Gets the object value.
		/// </summary>
		/// <returns>The object value.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		public object GetObjectValue(string key, object defaultValue = null)
		{
			var value = defaultValue;
			if (m_Values != null && m_Values.ContainsKey(key))
			{
				value = m_Values[key];
			}
			return value;
		}

		/// <summary>
		/// Gets the double value.
		/// </summary>
		/// <returns>The double value.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		public double GetDoubleValue(string key, double defaultValue = 0.0)
		{
			var value = defaultValue;
			if (m_Values != null && m_Values.ContainsKey(key))
			{
				value = (double)m_Values[key];
			}
			return value;
		}

		/// <summary>
		/// Gets all keys.
		/// </summary>
		/// <returns>The all keys.</returns>
		public List<string> GetAllKeys()
		{
			List<string> keys = new List<string>();
			if (m_Values != null)
			{
				foreach (String key in m_Values.Keys)
				{
					keys.Add(key);
				}
			}
			return keys;
		}

		/// <summary>
		/// Contains the key.
		/// </summary>
		/// <returns><c>true</c>, if key was containsed, <c>false</c> otherwise.</returns>
		/// <param name="key">Key.</param>
		public bool ContainsKey(string key)
		{
			bool contains = false;
			if (m_Values != null)
			{
				contains = m_Values.ContainsKey(key);
			}
			return contains;
		}

		public string ToJson(bool sortKeysAlphabetically = false)
		{
			string value = string.Empty;
			if (m_Values != null)
			{
				value = m_Values.toJson(sortKeysAlphabetically);
			}
			return value;
		}
		#endregion

		/// <summary>
		/// Gets a Data File Hash.
		/// </summary>
		public string GetHash()
		{
			return GetStringValue(HASH_KEY, string.Empty);
		}

		/// <summary>
		/// JSONs the data from swrve.
		/// </summary>
		/// <returns>The data from swrve.</returns>
		/// <param name="resourceVersion">Additional unique identifier to sent in case of a/b testing.</param>
		public string JSONDataFromSwrve(string resourceVersion = null)
		{
			var jsonText = string.Empty;
			SwrveSDK sdk = SwrveComponent.Instance.SDK;
			if (sdk != null && sdk.Initialised)
			{
				SwrveResourceManager resourceManager = sdk.ResourceManager;
				if (resourceManager != null)
				{
					var resourceKey = m_FileKey;
					if (!string.IsNullOrEmpty(resourceVersion))
					{
						resourceKey += "_" + resourceVersion;
					}
					var resource = resourceManager.GetResource(resourceKey);
					if (resource != null)
					{
						// Get parsable JSON
						var currentJSONText = ToJson();
						// Load JSON into a JObject
						var jObject = JObject.Parse(currentJSONText);
						// Grab the flatten JSON into a dictionary with obj notated keys (i.e. - SwirlValuesCollection.uniqueSwirlValuesCollection.Spawn-Cost)
						var jsonDictionary = JsonConvert.FlattenJson(currentJSONText);
						// Get a list of the keys
						var keyList = new List<string>(jsonDictionary.Keys);

						foreach (var key in keyList)
						{
							// Check Resource for a value
							if (resource.Attributes.ContainsKey(key))
							{
								var attribute = resource.Attributes[key];
								if (attribute != null)
								{
									// Cast to JValue so we can get the type
									var jValue = jObject.SelectToken(key) as JValue;
									if (jValue != null && jValue.Value != null)
									{
										var convertedValue = Convert.ChangeType(resource.Attributes[key], jValue.Value.GetType());
										// Update Dictionary version
										jsonDictionary[key] = convertedValue;
									}
								}
							}
						}

						// Update all values in the JObject.  This allows us to convert the JObject back to JSON at the end of this loop.
						foreach (var key in jsonDictionary.Keys)
						{
							var tokenValue = JToken.FromObject(jsonDictionary[key]);
							jObject.SelectToken(key).Replace(tokenValue);
						}
						jsonText = jObject.ToString();
					}
					else
					{
						LogWarningFormat("Swrve '{0}' resource does not exist", resourceKey);
					}
				}
			}
			// No Swrve Resource was found, so make sure jsonText is set to the local version (i.e. not swrve)
			if (string.IsNullOrEmpty(jsonText))
			{
				var localJSONString = ToJson();
				jsonText = localJSONString;
			}
			return jsonText;
		}

		/// <summary>
		/// Updates the data from swrve.
		/// </summary>
		/// <param name="resourceVersion">Additional unique identifier to sent in case of a/b testing. ex: new, old, 2.2.3</param>
		public bool UpdateFromSwrve(string resourceVersion = null)
		{
			bool wasUpdatedWithSwrveData = false;
			if (SwrveComponent.IsInstanceNull || m_FileKey.Contains(PACK_DEFINITION_FILE_KEY))  // Explicit pack definition check.
			{
				return false;
			}

			var sdk = SwrveComponent.Instance.SDK;
			if (sdk != null && sdk.Initialised)
			{
				SwrveResourceManager resourceManager = sdk.ResourceManager;

				if (resourceManager != null)
				{

					var resourceKey = m_FileKey;
					if (!string.IsNullOrEmpty(resourceVersion))
					{
						resourceKey += "_" + resourceVersion;
					}
					SwrveResource resource = resourceManager.GetResource(resourceKey);
					if (resource != null)
					{
						bool updatedWithSwrveData = false;
						// Walk through keys to know if they are arrays in order to create
						// the appropiated structure in this JSONDictionary instance.
						foreach (KeyValuePair<string, string> attribute in resource.Attributes)
						{
							if (!attribute.Key.Equals("uid") && !attribute.Key.Equals("name") && !attribute.Key.Equals("item_class"))
							{
								updatedWithSwrveData = true;
								SetNestedValue(attribute.Key, m_Values, attribute.Value);
							}
						}

						// Check if any of the values did actually get updated
						if (updatedWithSwrveData)
						{
							wasUpdatedWithSwrveData = true;
							// Assume that whatever we set doesn't align with the local hash.
							if (m_Values != null && m_Values.ContainsKey(HASH_KEY))
							{
								var hash = m_Values[HASH_KEY] as string;
								if (!string.IsNullOrEmpty(hash))
								{
									m_Values[HASH_KEY] = hash + ".SWRVE";
								}
							}
						}
					}
					else
					{
						LogWarningFormat("Swrve '{0}' resource does not exist", resourceKey);
					}
				}
			}
			return wasUpdatedWithSwrveData;
		}

		/// <summary>
		/// Parses the data from resources.
		/// </summary>
		private void ParseDataFromResources()
		{
			TextAsset textAsset = Resources.Load(m_DataFilePath) as TextAsset;
			if (textAsset != null)
			{
				ParseData(textAsset.text);
			}
			else
			{
				Log("Could Load json Data File From Resources: " + m_DataFilePath);
			}
		}

		/// <summary>
		/// Parses the data from file.
		/// </summary>
		private void ParseDataFromFile()
		{
			if (File.Exists(m_DataFilePath))
			{
				string dataFileAsJson = File.ReadAllText(m_DataFilePath);
				ParseData(dataFileAsJson);
			}
			else
			{
				Debug.Log("Could not Load json Data File: " + m_DataFilePath);
			}
		}

		private void ParseData(string jsonData)
		{
			m_LastJsonDataBeforeParse = jsonData;
			if (!string.IsNullOrEmpty(jsonData))
			{
				jsonData = DecodeChars(jsonData);
			}
			m_LastJsonDataAfterParse = jsonData;

			m_Values = jsonData.hashtableFromJson();
			if (m_Values == null)
			{
				m_Values = new Hashtable();
			}
		}

		// Replaces decimal and hexadecimal entities in the given string with unicode letters.
		private string DecodeChars(string source)
		{
			source = DecodeHtmlChars(source, true);
			source = DecodeHtmlChars(source, false);
			return source;
		}

		// Only set decodeHexadecimal = false if you know for sure that source doesn't contain any hex entities.
		private string DecodeHtmlChars(string source, bool hexadecimal)
		{
			string[] entities = source.Split(new string[] { hexadecimal ? "&#x" : "&#" }, System.StringSplitOptions.None);
			if (entities.Length > 1)
			{
				// Don't need to split entities[0]
				for (int i = 1; i < entities.Length; i++)
				{
					int position = entities[i].IndexOf(';');
					if (position < 0)
					{
						continue;
					}
					string charCode = entities[i].Substring(0, position);
					try
					{
						// Do the conversion to unicode
						int cc = Convert.ToInt32(charCode, hexadecimal ? 16 : 10);
						entities[i] = ((char)cc) + entities[i].Substring(position + 1);
					}
					catch
					{
						// Surpress exception
					}
				}
				return string.Join(string.Empty, entities);
			}

			return source;
		}

		private static bool CheckResourcesFileExists(string path)
		{
			return Resources.Load(path) != null;
		}

		/// <summary>
		/// Sets the nested value.
		/// </summary>
		/// <param name="keyPath">Key path.</param>
		/// <param name="dictionary">Dictionary.</param>
		/// <param name="value">Value.</param>
		private static void SetNestedValue(string keyPath, IDictionary dictionary, object value)
		{
			if (!string.IsNullOrEmpty(keyPath))
			{
				var keysArray = keyPath.Split('.');
				var keyQueue = new Queue(keysArray);
				SetNestedValue(keyQueue, dictionary, value);
			}
		}

		/// <summary>
		/// Sets the nested value.
		/// </summary>
		/// <param name="keyPath">Key path.</param>
		/// <param name="dictionary">Dictionary.</param>
		/// <param name="value">Value.</param>
		private static void SetNestedValue(Queue keyPath, IDictionary dictionary, object value)
		{
			if (dictionary == null || keyPath == null)
			{
				return;
			}

			if (keyPath.Count > 0)
			{
				var key = keyPath.Dequeue();

				// Try to get the value, check if it's an array
				object dictionaryValue = null;
				if (dictionary.Contains(key))
				{
					dictionaryValue = dictionary[key];
				}
				else
				{
					var keyString = key.ToString();
					if (m_ArrayListSuffixRegex.IsMatch(keyString))
					{
						var matchValue = m_ArrayListSuffixRegex.Match(keyString).Value;
						//get the matched digits from the regex
						var intToParseString = m_NumberRegex.Match(keyString).Value;
						//if the string is empty (i.e. an array with no keys or just contains empty []) then this is not a valid regex and we don't want to set
						int index;
						if (int.TryParse(intToParseString, out index))
						{
							// get the value without the array suffix, i.e. the arrayList without the [...] suffix
							var arrayListString = keyString.Replace(matchValue, string.Empty);
							var arrayListValue = dictionary[arrayListString] as ArrayList;
							if (arrayListValue != null && index >= 0 && index < arrayListValue.Count)
							{
								dictionaryValue = arrayListValue[index];
							}
						}
					}
				}

				if (keyPath.Count > 0)
				{
					var childDictionary = dictionaryValue as Hashtable;
					if (childDictionary != null)
					{
						SetNestedValue(keyPath, childDictionary, value);
					}
					else
					{
						var arrayListValue = dictionaryValue as ArrayList;
						if (arrayListValue != null)
						{
							for (int i = 0; i < arrayListValue.Count; i++)
							{
								var childDictionaryFromList = arrayListValue[i] as IDictionary;
								if (childDictionaryFromList != null)
								{
									SetNestedValue(keyPath, childDictionaryFromList, value);
								}
							}
						}
					}
				}
				else if (dictionaryValue != null)
				{
					var valueType = dictionaryValue.GetType();

					// Special Case for Array, as we somehow end up with Array data members sent in the dictionary as a list of comma seperated strings
					if (dictionaryValue is ArrayList)
					{
						var valueAsString = value as string;
						if (valueAsString != null && !m_ArrayListEntryRegex.IsMatch(valueAsString))
						{
							var splitValue = valueAsString.Split(',');
							var valueAsArray = new ArrayList(splitValue);
							dictionary[key] = valueAsArray;
						}
					}
					// If the value we're modifying contains ValueTypes
					else if (valueType.IsValueType || dictionaryValue is string)
					{
						// If this is an array of value types, save a new version of the array
						var keyString = key.ToString();
						if (m_ArrayListSuffixRegex.IsMatch(keyString))
						{
							var matchValue = m_ArrayListSuffixRegex.Match(keyString).Value;
							//get the matched digits from the regex
							var intToParseString = m_NumberRegex.Match(keyString).Value;
							//if the string is empty (i.e. an array with no keys or just contains empty []) then this is not a valid regex and we don't want to set
							int index;
							if (int.TryParse(intToParseString, out index))
							{
								// get the value without the array suffix, i.e. the arrayList without the [...] suffix
								var arrayListString = keyString.Replace(matchValue, string.Empty);
								var arrayListValue = dictionary[arrayListString] as IList;
								if (arrayListValue != null && index >= 0 && index < arrayListValue.Count)
								{
									arrayListValue[index] = System.Convert.ChangeType(value, valueType);
								}
							}
						}
						else
						{
							try
							{
								dictionary[key] = System.Convert.ChangeType(value, valueType);
							}
							catch (System.SystemException e)
							{
								LogWarningFormat("Unable to convert \"{0}\" to \"{1}\". {2}", value, valueType, e);
							}
						}
					}
					else
					{
						LogWarningFormat("Type \"{0}\" is unsupported. Supported types: ArrayList, String, ValueType.", valueType);
					}
				}
			}
		}

		private static void Log(string message)
		{
			Debudge.Log(DEBUDGE_TAG, message);
		}
		private static void LogWarning(string message)
		{
			Debudge.LogWarning(DEBUDGE_TAG, message);
		}

		private static void LogWarningFormat(string format, params object[] parameters)
		{
			Debudge.LogWarningFormat(DEBUDGE_TAG, format, parameters);
		}
	}
}
