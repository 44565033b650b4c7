/*
 * Fills the legal dialog from the LegalPopupConfiguration passed in the view parameters. It
 * creates one LegalLink clone per configured link, shows or hides the ESRB logo as the config
 * says, and shows the link area only while the internet is reachable. The reachability callback
 * registered on load is removed again in CloseView, so the two must stay paired.
 */
using TelraTia.BelnoTra;
using TelraTia.BelnoTra.Views.Dialogs;
using UnityEngine;
using System.Collections.Generic;
using Landano.LegalRequirements.Popup.UI;

namespace Landano.LegalRequirements.Popup
{
	public class LegalPromptView : DialogPromptView
	{
		public const string CONFIG_KEY = "LEGAL_CONFIG";

		[Header("Links")]
		[SerializeField] private Transform m_LinkParent = default;
		[SerializeField] private Transform m_LinkAnchor = default;
		[SerializeField] private LegalLink m_LinkPrefab = default;

		[Header("Logos")]
		[SerializeField] private BUIImage m_ESRBLogo = default;

		public override void OnViewLoaded(Dictionary<string, object> parameters)
		{
			base.OnViewLoaded(parameters);

			if (parameters.ContainsKey(CONFIG_KEY))
			{
				LegalPopupConfiguration config = parameters[CONFIG_KEY] as LegalPopupConfiguration;
				if (config != null)
				{
					SetupElements(config.Links, m_LinkParent, m_LinkAnchor, m_LinkPrefab);
					
					if (m_ESRBLogo != null)
					{
						m_ESRBLogo.gameObject.SetActive(config.ShowESRB);
					}

					// Applies the current reachability first, so the links match it before any
					// callback arrives.
					ToggleLinkVisibility(LandanoInternetReachability.Instance.IsInternetReachable);
					LandanoInternetReachability.Instance.RegisterCallback(ToggleLinkVisibility);
				}
			}
		}

		public override void CloseView(Dictionary<string, object> parameters)
		{
			base.CloseView(parameters);

			// Unregisters only while the reachability singleton still exists.
			if (!LandanoInternetReachability.IsInstanceNull)
			{
				LandanoInternetReachability.Instance.UnRegisterCallback(ToggleLinkVisibility);
			}
		}

		private void ToggleLinkVisibility(bool isVisible)
		{
			if (m_LinkAnchor != null)
			{
				m_LinkAnchor.gameObject.SetActive(isVisible);
			}
		}

		/// <summary>
		/// Clones the prefab once per item under the anchor, passing false to SetParent so each
		/// clone keeps its local layout. With no items the whole parent is hidden instead: three
		/// links give three rows, and zero links hide the section.
		/// </summary>
		private static void SetupElements<T>(List<LegalPopupConfiguration.PopupItem> items, Transform elementParent, Transform elementAnchor, T prefab) where T : MonoBehaviour, ILegalPopupUIElement
		{
			// Create all elements within anchor
			if (items.Count > 0)
			{
				for (int i = 0; i < items.Count; i++)
				{
					LegalPopupConfiguration.PopupItem item = items[i];
					T clone = Instantiate(prefab);
					if (clone != null)
					{
						clone.transform.SetParent(elementAnchor, false);
						clone.Setup(item);
					}
				}
			}
			// remove parent if we have no items to display
			else if (elementParent != null)
			{
				elementParent.gameObject.SetActive(false);
			}
		}
	}
}
