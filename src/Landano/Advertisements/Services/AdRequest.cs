namespace Landano.Advertisements.Services
{
	/// <summary>
	/// Defines a basic ad request
	/// </summary>
	public class AdRequest
	{
		/// <summary>
		/// Both fields are set once in the constructor and have no setters, so a request cannot
		/// change after it is queued.
		/// </summary>
		private Advertisement m_Ad;
		private eType m_Type;

		/// <summary>
		/// The different types of ad requests
		/// </summary>
		public enum eType
		{
			/// <summary>
			/// NONE is the enum default, so an unset type reads as NONE rather than as a preload or
			/// show.
			/// </summary>
			NONE,
			PRELOAD_AD,
			SHOW_AD
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AdRequest"/> class.
		/// </summary>
		/// <param name="ad">The advertisement.</param>
		/// <param name="type">The type.</param>
		public AdRequest( Advertisement ad, eType type )
		{
			m_Ad = ad;
			m_Type = type;
		}

		/// <summary>
		/// Gets the advertisement associated with this request
		/// </summary>
		public Advertisement Ad
		{
			get
			{
				return m_Ad;
			}
		}

		/// <summary>
		/// Gets the type of advertisement request
		/// </summary>
		public eType Type
		{
			get
			{
				return m_Type;
			}
		}
	}
}
