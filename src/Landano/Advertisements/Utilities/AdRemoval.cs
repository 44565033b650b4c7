using UnityEngine;
using TelraTia.UnityIAP;

namespace Landano.Advertisements.Utilities
{
	/// <summary>
	/// A MonoBehaviour that is automatically disabled based on the users purchase history.
	/// </summary>
	public class AdRemoval : MonoBehaviour
	{
		/// <summary>
		/// Hides the object before its first frame if the store banner is due or the user has
		/// bought anything.
		/// </summary>
		private void Awake()
		{
			if ( AdvertisementHelper.ShouldShowStoreBanner() || AdStoreInfo.IsPaidUser() )
			{
				this.gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// Checked every frame so the object hides as soon as a purchase happens while it is shown.
		/// </summary>
		private void Update()
		{
			if ( AdvertisementHelper.ShouldShowStoreBanner() || AdStoreInfo.IsPaidUser() )
			{
				this.gameObject.SetActive( false );
			}
		}
	}
}
