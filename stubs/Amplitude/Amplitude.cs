// Stand-in for the Amplitude SDK: keeps the events and user properties it is given and prints them (no network).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class Amplitude
{
	static Amplitude s_Instance;

	readonly List<string> m_Events = new List<string>();
	readonly Dictionary<string, object> m_UserProperties = new Dictionary<string, object>();
	string m_ApiKey;

	public bool logging;

	public static Amplitude Instance
	{
		get { return s_Instance ?? (s_Instance = new Amplitude()); }
	}

	public void init(string apiKey)
	{
		m_ApiKey = apiKey;
		Print("init " + apiKey);
	}

	public void setTrackingOptions(Dictionary<string, bool> options)
	{
		Print("setTrackingOptions " + Text(options));
	}

	public void trackSessionEvents(bool track)
	{
		Print("trackSessionEvents " + track);
	}

	public void logEvent(string eventName)
	{
		logEvent(eventName, null);
	}

	public void logEvent(string eventName, IDictionary<string, object> eventProperties)
	{
		string line = eventName + (eventProperties == null ? "" : " " + Text(eventProperties));
		m_Events.Add(line);
		Print("logEvent " + line);
	}

	public void logRevenue(string productId, int quantity, double price, string receipt, string receiptSignature, string revenueType, IDictionary<string, object> eventProperties)
	{
		string line = "revenue " + productId + " x" + quantity + " " + price.ToString(CultureInfo.InvariantCulture) + " " + Text(eventProperties);
		m_Events.Add(line);
		Print("logRevenue " + line);
	}

	public void setUserProperties(IDictionary<string, object> properties)
	{
		foreach (var pair in properties)
		{
			m_UserProperties[pair.Key] = pair.Value;
		}
		Print("setUserProperties " + Text(properties));
	}

	public void setOnceUserProperty(string property, object value)
	{
		if (!m_UserProperties.ContainsKey(property))
		{
			m_UserProperties[property] = value;
		}
		Print("setOnceUserProperty " + property + " = " + value);
	}

	public void addUserProperty(string property, object value)
	{
		double amount, current;
		if (TryNumber(value, out amount))
		{
			m_UserProperties[property] = m_UserProperties.TryGetValue(property, out object old) && TryNumber(old, out current) ? current + amount : amount;
		}
		Print("addUserProperty " + property + " += " + Text(value));
	}

	public void appendUserProperty(string property, object value)
	{
		var list = m_UserProperties.TryGetValue(property, out object old) && old is List<object> items ? items : new List<object>();
		list.Add(value);
		m_UserProperties[property] = list;
		Print("appendUserProperty " + property + " += " + Text(value));
	}

	static bool TryNumber(object value, out double number)
	{
		number = 0;
		if (value is string s)
		{
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}
		if (value is IConvertible && !(value is bool))
		{
			number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			return true;
		}
		return false;
	}

	static string Text(object value)
	{
		if (value is System.Collections.IDictionary map)
		{
			return "{" + string.Join(", ", map.Keys.Cast<object>().Select(k => k + ": " + Text(map[k]))) + "}";
		}
		if (value is System.Collections.IEnumerable items && !(value is string))
		{
			return "[" + string.Join(", ", items.Cast<object>().Select(Text)) + "]";
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	static void Print(string text)
	{
		SdkCallbacks.Log("Amplitude", text);
	}
}
