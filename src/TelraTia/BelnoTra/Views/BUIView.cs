using System;
using System.Globalization;
using TelraTia.BelnoTra.Styles;
using UnityEngine;

namespace TelraTia.BelnoTra.Views
{
	public class BUIView : View
	{
		[Header("BelnoTra View")]
		[SerializeField]
		protected BUIStyleResource m_Style;

		/// <summary>
		/// The parameter as T; a string (as flow data gives) is parsed into a number, bool or enum.
		/// A missing parameter gives default(T).
		/// </summary>
		protected T GetParameterValue<T>(string key)
		{
			object value = GetParameter(key);
			if (value is T)
			{
				return (T)value;
			}
			string text = value as string;
			if (text != null && typeof(T).IsEnum)
			{
				return (T)Enum.Parse(typeof(T), text, true);
			}
			if (text != null && typeof(T).IsPrimitive)
			{
				return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
			}
			return default(T);
		}
	}
}
