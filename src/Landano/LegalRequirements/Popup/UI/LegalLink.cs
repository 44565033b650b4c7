/*
 * One link row in the legal popup: Setup copies the item's text key to the label and its UrlMap's
 * Url to the open-link button.
 */
using TelraTia.BelnoTra;
using UnityEngine;

namespace Landano.LegalRequirements.Popup.UI
{
	public class LegalLink : MonoBehaviour, ILegalPopupUIElement
	{
		[SerializeField] private BUIText m_Text;
		[SerializeField] private OpenLinkButtonEffect m_ButtonEffect;
		//underline
		[SerializeField] private LineRenderer m_UnderlineRenderer;


		public void Setup(LegalPopupConfiguration.PopupItem item)
		{
			m_Text.LocalizationKey = item.TextKey;
			m_ButtonEffect.URL = item.UrlMap.Url;
		}
	}
}
