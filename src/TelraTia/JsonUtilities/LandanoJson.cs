/*
 * Converts between JSON text and plain collections by walking Newtonsoft's token reader and writer
 * directly. jsonDecode reads tokens recursively through Next and ReadValue and turns every number
 * into a double. jsonEncode walks a value tree through WriteValue and WriteObject and writes whole
 * doubles back as integers. jsonFormat chains the two to re-indent text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace TelraTia.JsonUtilities
{
	/// <summary>
	/// JSON text to and from Hashtable (objects), ArrayList (arrays), double (numbers), string, bool and null.
	/// </summary>
	public static class LandanoJson
	{
		/// <summary>
		/// Returns null when the text is empty or not valid JSON.
		/// </summary>
		public static object jsonDecode(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}

			try
			{
				using (var reader = new JsonTextReader(new StringReader(json)))
				{
					// Date-like strings stay strings, and fractional numbers arrive as double
					// rather than decimal.
					reader.DateParseHandling = DateParseHandling.None;
					reader.FloatParseHandling = FloatParseHandling.Double;
					Next(reader);
					object value = ReadValue(reader);
					// Any token after the first value makes the text invalid. A bare "null" also
					// returns null, so it reads the same as invalid text.
					return reader.Read() ? null : value;
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string jsonEncode(object json, bool prettyPrint = false, bool sortKeysAlphabetically = false)
		{
			var text = new StringWriter(CultureInfo.InvariantCulture);
			using (var writer = new JsonTextWriter(text))
			{
				writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
				WriteValue(writer, json, sortKeysAlphabetically);
			}
			// This is read only after the writer is disposed, which flushes all output into the
			// StringWriter.
			return text.ToString();
		}

		/// <summary>
		/// Indents JSON text; text that is not valid JSON is returned as it is.
		/// </summary>
		public static string jsonFormat(string json)
		{
			object value = jsonDecode(json);
			return value != null ? jsonEncode(value, true) : json;
		}

		private static void Next(JsonReader reader)
		{
			do
			{
				if (!reader.Read())
				{
					throw new JsonReaderException("Unexpected end of JSON.");
				}
			}
			while (reader.TokenType == JsonToken.Comment);
		}

		/// <summary>
		/// The reader must be on a value's first token, and this returns with it on that value's
		/// last token. That way each loop's Next lands on the following key, element or closing
		/// token. With duplicate keys, the last value wins.
		/// </summary>
		private static object ReadValue(JsonReader reader)
		{
			switch (reader.TokenType)
			{
				case JsonToken.StartObject:
					var table = new Hashtable();
					for (Next(reader); reader.TokenType != JsonToken.EndObject; Next(reader))
					{
						string key = (string)reader.Value;
						Next(reader);
						table[key] = ReadValue(reader);
					}
					return table;
				case JsonToken.StartArray:
					var list = new ArrayList();
					for (Next(reader); reader.TokenType != JsonToken.EndArray; Next(reader))
					{
						list.Add(ReadValue(reader));
					}
					return list;
				case JsonToken.Integer:
				case JsonToken.Float:
					// Integers become doubles too, so "3" decodes as 3.0.
					return Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
				case JsonToken.String:
				case JsonToken.Boolean:
				case JsonToken.Null:
					return reader.Value;
				default:
					// Any other token, such as Undefined, makes the whole decode return null.
					throw new JsonReaderException("Unexpected token " + reader.TokenType);
			}
		}

		/// <summary>
		/// Strings are tested before IEnumerable, or a string would be written as an array of
		/// chars. Dictionaries and pair lists must likewise come before the plain IEnumerable
		/// branch.
		/// </summary>
		private static void WriteValue(JsonWriter writer, object value, bool sortKeys)
		{
			if (value == null)
			{
				writer.WriteNull();
			}
			else if (value is string || value is bool || value is char)
			{
				writer.WriteValue(value);
			}
			else if (value is Enum)
			{
				writer.WriteValue(value.ToString());
			}
			else if (value is IDictionary dictionary)
			{
				var pairs = new List<KeyValuePair<string, object>>();
				foreach (DictionaryEntry entry in dictionary)
				{
					// Keys become invariant strings. Two keys with the same text are both written.
					pairs.Add(new KeyValuePair<string, object>(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), entry.Value));
				}
				WriteObject(writer, pairs, sortKeys);
			}
			else if (value is IEnumerable<KeyValuePair<string, object>> orderedPairs)
			{
				WriteObject(writer, orderedPairs, sortKeys);
			}
			else if (value is IEnumerable list)
			{
				writer.WriteStartArray();
				foreach (object item in list)
				{
					WriteValue(writer, item, sortKeys);
				}
				writer.WriteEndArray();
			}
			else if (value is double number && System.Math.Floor(number) == number && System.Math.Abs(number) < 1e15)
			{
				// Whole doubles under 1e15 are written as integers, so 3.0 becomes 3. Values like
				// 2.5, and 1e15 itself, fall through and are written as doubles.
				writer.WriteValue((long)number);
			}
			else if (value is IConvertible)
			{
				writer.WriteValue(value);
			}
			else
			{
				writer.WriteValue(value.ToString());
			}
		}

		private static void WriteObject(JsonWriter writer, IEnumerable<KeyValuePair<string, object>> pairs, bool sortKeys)
		{
			writer.WriteStartObject();
			// OrderBy is stable and ordinal, so "B" sorts before "a" and equal keys keep their
			// order.
			foreach (var pair in sortKeys ? pairs.OrderBy(p => p.Key, StringComparer.Ordinal) : pairs)
			{
				writer.WritePropertyName(pair.Key);
				WriteValue(writer, pair.Value, sortKeys);
			}
			writer.WriteEndObject();
		}
	}
}
