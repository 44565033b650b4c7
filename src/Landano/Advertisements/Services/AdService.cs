using System.Collections.Generic;

namespace Landano.Advertisements.Services
{
	/// <summary>
	/// Advertisement Service container class.
	/// </summary>
	public class AdService
	{
		public struct Info
		{
			public LinkedList<string> LocationsServed;
			public string LastShownLocation;
			public double LastShownTime;
			public string ServiceName;

			/// <summary>
			/// A shared static value; its LocationsServed list is one object, so adding to it from
			/// a copy of Empty changes it for every user of Empty.
			/// </summary>
			public static readonly Info Empty = new Info()
			{
				LocationsServed = new LinkedList<string>( new string[] { "DEFAULT" } ),
				LastShownLocation = string.Empty,
				LastShownTime = 0D,
				ServiceName = string.Empty
			};
		}

		/// <summary>
		/// These fields are set only by the full constructor, and only through it; the empty
		/// constructor leaves the names and objects null and priority at zero.
		/// </summary>
		private string m_ServiceName;
		private int m_Priority;
		private AdWrapper m_Advertisement;
		private AdStatusListener m_AdvertisementStatus;

		/// <summary>
		/// Initializes a new instance of the <see cref="AdService"/> class.
		/// </summary>
		/// <param name="advertisement">The advertisement.</param>
		/// <param name="status">The ad status object to report back sdk events</param>
		/// <param name="priority">The order in which to show if rewarded, lower is better.</param>
		public AdService( string serviceName, AdWrapper advertisement, AdStatusListener status, int priority = 0 )
		{
			m_AdvertisementStatus = status;
			m_ServiceName = serviceName;
			m_Advertisement = advertisement;
			// Lower values come first, and zero, the default, ranks ahead of every positive
			// priority.
			m_Priority = priority;
		}

		public AdService()
		{
		}

		/// <summary>
		/// Gets the priority of the advertisement. Used when order of advertisements is important. Lower is better.
		/// </summary>
		public int Priority { get { return m_Priority; } }
		/// <summary>
		/// Gets the active advertisement. 
		/// </summary>
		public AdWrapper Advertisement
		{
			get
			{
				return m_Advertisement;
			}
		}

		public AdStatusListener Listener
		{
			get
			{
				return m_AdvertisementStatus;
			}
		}

		/// <summary>
		/// Gets the name of the service.
		/// </summary>
		public string ServiceName { get { return m_ServiceName; } }
	}
}
