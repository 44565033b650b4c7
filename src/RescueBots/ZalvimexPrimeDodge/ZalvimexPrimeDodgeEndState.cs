/*
 * Final state: on entry it runs the context's done callback once and marks itself done.
 */
using UnityEngine;

namespace RescueBots.ZalvimexPrimeDodge
{
	public class ZalvimexPrimeDodgeEndState : ZalvimexPrimeDodgeState
	{
		public override void OnBegin()
		{
			base.OnBegin();
			m_ZalvimexPrimeDodgeContext.OnContextDone();
			m_IsDone = true;
		}
	}
}
