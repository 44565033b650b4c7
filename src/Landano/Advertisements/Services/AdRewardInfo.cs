using System;

namespace Landano.Advertisements.Services
{
	/// <summary>
	/// Represents a reward given to the user for watching an advertisement
	/// </summary>
	public class AdRewardInfo
	{
		/// <summary>
		/// Zero means a reward with no set amount grants nothing.
		/// </summary>
		public const float DEFAULT_REWARD_VALUE = 0f;

		/// <summary>
		/// NONE comes first so a default result is neither success nor failure.
		/// </summary>
		public enum eRewardResult
		{
			NONE,
			REWARD_SUCCESS,
			REWARD_FAILED
		}

		/// <summary>
		/// The parameterless constructor leaves these null and the amount at zero, and only Amount
		/// can be changed later.
		/// </summary>
		private string m_CurrencyType;
		private float m_Amount;
		private string m_AdvertisementID;

		/// <summary>
		/// Initializes a new instance of the <see cref="AdRewardInfo"/> class.
		/// </summary>
		public AdRewardInfo()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AdRewardInfo"/> class.
		/// </summary>
		/// <param name="currencyType">Type of the currency.</param>
		/// <param name="amount">The amount.</param>
		/// <param name="advertisementID">The advertisement identifier.</param>
		public AdRewardInfo( string currencyType, float amount, string advertisementID )
		{
			m_CurrencyType = currencyType;
			m_Amount = amount;
			m_AdvertisementID = advertisementID;
		}

		/// <summary>
		/// Gets the type of the currency for the reward
		/// </summary>
		public string CurrencyType { get { return m_CurrencyType; } }

		/// <summary>
		/// Gets or sets the amount of the currency rewarded
		/// </summary>
		public float Amount
		{
			get
			{
				return m_Amount;
			}
			set
			{
				m_Amount = value;
			}
		}

		/// <summary>
		/// Gets the unique advertisement identifier
		/// </summary>
		public string AdvertisementID { get { return m_AdvertisementID; } }
	}
}
