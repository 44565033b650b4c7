using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.BI
{
	/// <summary>
	/// Watches a view and, when it closes, sends the scene's telemetry event with the time the view
	/// stayed open.
	/// </summary>
	public class SceneTelemetry : IObserver
	{
		private float m_OpenTime;
		private float m_Duration;

		public SceneTelemetry(View view)
		{
			m_OpenTime = -1f;
			view.RegisterObserver(this);
		}

		public void OnNotify(ISubject subject, object args)
		{
			View view = subject as View;
			if (view == null)
			{
				return;
			}

			if (view.State == View.eStateId.OPENED && m_OpenTime < 0f)
			{
				m_OpenTime = Time.realtimeSinceStartup;
			}
			else if (view.State == View.eStateId.CLOSED && m_OpenTime >= 0f)
			{
				m_Duration = Time.realtimeSinceStartup - m_OpenTime;
				m_OpenTime = -1f;
				if (CanSendEvent(args as Dictionary<string, object>))
				{
					SendEvent();
				}
			}
		}

		/// <summary>
		/// The whole seconds the view stayed open.
		/// </summary>
		public string GetDuration()
		{
			return Mathf.RoundToInt(m_Duration).ToString();
		}

		protected virtual bool CanSendEvent(Dictionary<string, object> parameters)
		{
			return true;
		}

		protected virtual void SendEvent()
		{
		}
	}
}
