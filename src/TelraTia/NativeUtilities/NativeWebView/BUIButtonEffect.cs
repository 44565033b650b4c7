/*
 * Base for effects that react when the BUIButton on the same object is released. Subclasses that
 * override Awake or OnDestroy must call the base to keep the handler attached, then detached.
 */
using TelraTia.BelnoTra;
using UnityEngine;

namespace TelraTia.NativeUtilities.NativeWebView
{
	/// <summary>
	/// Awake subscribes to the required BUIButton's Released; OnDestroy removes it.
	/// </summary>
	[RequireComponent(typeof(BUIButton))]
	public abstract class BUIButtonEffect : MonoBehaviour
	{
		private BUIButton m_Button;

		protected virtual void Awake()
		{
			m_Button = GetComponent<BUIButton>();
			if (m_Button != null)
			{
				m_Button.Released += OnButtonPressed;
			}
		}

		protected virtual void OnDestroy()
		{
			if (m_Button != null)
			{
				m_Button.Released -= OnButtonPressed;
			}
		}

		protected abstract void OnButtonPressed(IBUIButton button);
	}
}
