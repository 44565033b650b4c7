/*
 * Keeps one onValueChanged listener per added toggle, so the group can raise ActiveToggleChanged
 * and later detach exactly that listener. RegisterToggle and UnregisterToggle come from Unity's
 * ToggleGroup base.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Landano.Localization
{
	/// <summary>
	/// A toggle group that raises ActiveToggleChanged when one of the toggles added to it turns on.
	/// </summary>
	public class BUIToggleGroup : ToggleGroup
	{
		/// <summary>
		/// Maps each toggle to the delegate added to it, because RemoveListener needs that same
		/// delegate instance.
		/// </summary>
		private readonly Dictionary<Toggle, UnityAction<bool>> m_Listeners = new Dictionary<Toggle, UnityAction<bool>>();

		public event Action<Toggle> ActiveToggleChanged;

		public void AddToggle(Toggle toggle)
		{
			// A toggle that is already in the map is skipped, so adding it twice does not raise
			// the event twice.
			if (toggle != null && !m_Listeners.ContainsKey(toggle))
			{
				UnityAction<bool> listener = delegate(bool isOn)
				{
					if (isOn && ActiveToggleChanged != null)
					{
						ActiveToggleChanged(toggle);
					}
				};
				m_Listeners.Add(toggle, listener);
				toggle.onValueChanged.AddListener(listener);
				RegisterToggle(toggle);
			}
		}

		public void RemoveToggle(Toggle toggle)
		{
			UnityAction<bool> listener;
			if (toggle != null && m_Listeners.TryGetValue(toggle, out listener))
			{
				toggle.onValueChanged.RemoveListener(listener);
				m_Listeners.Remove(toggle);
			}
			UnregisterToggle(toggle);
		}
	}
}
