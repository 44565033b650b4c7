/*
 * Keeps a date and time as six separate integer fields, so Unity can serialize them and show them
 * as sliders in the inspector, and converts them to and from DateTime. Both constructors and Parse
 * fill the fields through LoadFromDateTime. ToDateTime clamps each field into the
 * MinValues/MaxValues bounds before it builds a local-kind DateTime. Both ToString overloads go
 * through ToDateTime, and the default text format uses a 24-hour clock.
 */
namespace TelraTia.InAppStoreModule.Receipts.Debugging.Types
{
	using System;

	using UnityEngine;

	[Serializable]
	public class SerializableDateTime
	{
		#region Nested Types

		/// <summary>
		/// Clamp bounds used by ToDateTime. They are separate from the inspector Range attributes
		/// on the fields.
		/// </summary>
		private static class MaxValues
		{
			#region Constants

			public const Int32 DAY = 31;

			public const Int32 HOUR = 23;

			public const Int32 MINUTE = 59;

			public const Int32 MONTH = 12;

			public const Int32 SECOND = 59;

			public const Int32 YEAR = Int32.MaxValue;

			#endregion //Constants
		}

		private static class MinValues
		{
			#region Constants

			public const Int32 DAY = 1;

			public const Int32 HOUR = 0;

			public const Int32 MINUTE = 0;

			public const Int32 MONTH = 1;

			public const Int32 SECOND = 0;

			public const Int32 YEAR = 1;

			#endregion //Constants
		}

		#endregion //Nested Types

		#region Fields

		private const String DEFAULT_STRING_FORMAT = "yyyy-MM-dd HH:mm:ss";

		[SerializeField]
		[Range(1, 30)]
		[Tooltip("The day component of the date/time.")]
		private Int32 m_Day;

		[Tooltip("The hour component of the date/time.")]
		[SerializeField]
		[Range(MinValues.HOUR, MaxValues.HOUR)]
		private Int32 m_Hour;

		[Range(MinValues.MINUTE, MaxValues.MINUTE)]
		[Tooltip("The minute component of the date/time.")]
		[SerializeField]
		private Int32 m_Minute;

		[SerializeField]
		[Range(MinValues.MONTH, MaxValues.MONTH)]
		[Tooltip("The month component of the date/time.")]
		private Int32 m_Month;

		[Tooltip("The second component of the date/time.")]
		[SerializeField]
		[Range(MinValues.SECOND, MaxValues.SECOND)]
		private Int32 m_Second;

		/// <summary>
		/// The lowest slider value here is 1970, and ToDateTime turns that value into year 1.
		/// </summary>
		[Tooltip("The years component of the date/time.")]
		[SerializeField]
		[Range(1970, 2050)]
		private Int32 m_Year;

		#endregion //Fields

		#region Constructors

		public SerializableDateTime(DateTime dateTime)
		{
			LoadFromDateTime(dateTime);
		}

		public SerializableDateTime(String input)
		{
			Parse(input);
		}

		#endregion //Constructors

		#region Properties

		public Int32 Day
		{
			get
			{
				return this.m_Day;
			}
		}

		public Int32 Hour
		{
			get
			{
				return this.m_Hour;
			}
		}

		public Int32 Minute
		{
			get
			{
				return this.m_Minute;
			}
		}

		public Int32 Month
		{
			get
			{
				return this.m_Month;
			}
		}

		public Int32 Second
		{
			get
			{
				return this.m_Second;
			}
		}

		public Int32 Year
		{
			get
			{
				return this.m_Year;
			}
		}

		#endregion //Properties

		#region Methods

		#region Overrides
		public override String ToString()
		{
			return ToDateTime().ToString(DEFAULT_STRING_FORMAT);
		}

		#endregion //Overrides

		public String ToString(String format)
		{
			return ToDateTime().ToString(format);
		}

		public DateTime ToDateTime()
		{
			// Clamping keeps each part inside its own bounds: for example, a minute of 75 becomes
			// 59 and a month of 0 becomes 1.
			Int32 adjustedYear = Mathf.Clamp(this.m_Year, MinValues.YEAR, Int32.MaxValue);
			Int32 adjustedMonth = Mathf.Clamp(this.m_Month, MinValues.MONTH, MaxValues.MONTH);
			Int32 adjustedDay = Mathf.Clamp(this.m_Day, MinValues.DAY, MaxValues.DAY);
			Int32 adjustedHour = Mathf.Clamp(this.m_Hour, MinValues.HOUR, MaxValues.HOUR);
			Int32 adjustedMinute = Mathf.Clamp(this.m_Minute, MinValues.MINUTE, MaxValues.MINUTE);
			Int32 adjustedSecond = Mathf.Clamp(this.m_Second, MinValues.SECOND, MaxValues.SECOND);

			// A year of 1970, the slider's minimum, becomes year 1. A field left at that minimum
			// therefore gives the same year as DateTime.MinValue and as a failed Parse.
			if (adjustedYear == 1970) adjustedYear = 1;

			// Milliseconds are zero and the kind is Local whatever the source DateTime carried,
			// because LoadFromDateTime keeps neither.
			return new DateTime(adjustedYear, adjustedMonth, adjustedDay, adjustedHour, adjustedMinute, adjustedSecond, 0, DateTimeKind.Local);
		}

		public void Parse(String input, String format = DEFAULT_STRING_FORMAT)
		{
			DateTime parsedTime = new DateTime();

			// The return value is ignored. On failure TryParseExact sets parsedTime to
			// DateTime.MinValue, so null or unparseable input loads year 1, month 1, day 1 at
			// midnight. A null provider applies the current culture's formatting rules.
			DateTime.TryParseExact(input, format, null, System.Globalization.DateTimeStyles.None, out parsedTime);

			LoadFromDateTime(parsedTime);
		}
		
		/// <summary>
		/// Copies only the six components and drops milliseconds and DateTimeKind, so a round trip
		/// through ToDateTime truncates to whole seconds.
		/// </summary>
		private void LoadFromDateTime(DateTime dateTime)
		{
			this.m_Day = dateTime.Day;
			this.m_Hour = dateTime.Hour;
			this.m_Minute = dateTime.Minute;
			this.m_Month = dateTime.Month;
			this.m_Second = dateTime.Second;
			this.m_Year = dateTime.Year;
		}
		#endregion //Methods
	}
}
