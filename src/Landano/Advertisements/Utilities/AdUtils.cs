using System;

using UnityEngine;

namespace Landano.Advertisements.Utilities
{
	/// <summary>
	/// Advertisement specific utility functions
	/// </summary>
	public static class AdUtils
	{
		/// <summary>
		/// Gets the number of seconds since the given displayed.
		/// </summary>
		/// <param name="lastShownTime">The last shown time.</param>
		public static double GetSecondsSinceDisplayed( double lastShownTime )
		{
			DateTime time = FromUnixTimeStamp( lastShownTime );

			// Uses the UTC clock, as the stamp is seconds since the UTC epoch; a stamp in the
			// future gives a negative result.
			return ( DateTime.UtcNow - time ).TotalSeconds.TruncateDouble(); ;
		}

		/// <summary>
		/// Gets the UNIX time stamp.
		/// </summary>
		public static double GetUnixTimestamp()
		{
			// Example: 90 seconds after the epoch this gives 90 once the value is truncated.
			DateTime epochStart = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
			return ( DateTime.UtcNow - epochStart ).TotalSeconds.TruncateDouble(); ;
		}

		/// <summary>
		/// Converts a UNIX timestamp to a date/time.
		/// </summary>
		/// <param name="timestamp">The timestamp.</param>
		public static DateTime FromUnixTimeStamp( double timestamp )
		{
			DateTime epochStart = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
			// Timestamp zero gives the epoch itself, so a never-shown zero time reads as a very
			// long time ago.
			return epochStart.AddSeconds( timestamp );
		}
	}
}
