/*
 * Runs while the finger is down: the arm follows touches through the base class, and lifting the
 * finger returns to idle.
 */
using UnityEngine;
using Basalt.Common;
using Basalt.CommonTween;

namespace RescueBots.BumblebeeLaser
{
    public class BumblebeeLaserMovingState : BumblebeeLaserAttackingState
    {
        public override void OnTouchEnded(TouchEvent evt)
        {
            base.OnTouchEnded(evt);

            m_IsDone = true;
        }

        public override string GetNextStateId()
        {
            return eBumblebeeLaserStateId.IDLE_STATE;
        }
    }
}
