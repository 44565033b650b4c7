using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TelraTia.BelnoTra
{
	/// <summary>
	/// A click (IPointerClickHandler) on an active, enabled and interactable button invokes onClick
	/// and then Released.
	/// </summary>
	public class BUIButton : Button, IBUIButton
	{
		[SerializeField]
		private BUIText m_Text;

		public event Action<IBUIButton> Released;

		public bool Interactable
		{
			get
			{
				return interactable;
			}
			set
			{
				interactable = value;
			}
		}

		/// <summary>
		/// The label: the assigned text, else the first BUIText under the button.
		/// </summary>
		public BUIText Text
		{
			get
			{
				if (m_Text == null)
				{
					m_Text = GetComponentInChildren<BUIText>(true);
				}
				return m_Text;
			}
		}

		public override void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
			{
				base.OnPointerClick(eventData);
				if (Released != null)
				{
					Released(this);
				}
			}
		}
	}
}
