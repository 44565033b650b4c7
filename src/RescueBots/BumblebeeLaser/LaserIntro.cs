/*
 * Ends on entry: the base intro begins and the state is marked done at once.
 */
using FoodPacking;
using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    public class LaserIntro : MinigameIntroState
    {
        public override void OnBegin()
        {
            base.OnBegin();

            m_IsDone = true;
        }
    }
}
