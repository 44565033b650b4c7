/*
 * Defines the two state ids and the base state. The base state caches the laser context and offers
 * empty hooks for a hit, for setup and for the end of the game.
 */
using UnityEngine;
using Basalt.Common;
using Basalt.CommonTween;

namespace RescueBots.BumblebeeLaser
{
    public class eBumblebeeLaserStateId : TypeSafeEnum
    {
        public static eBumblebeeLaserStateId IDLE_STATE = new eBumblebeeLaserStateId(); 
        public static eBumblebeeLaserStateId MOVING_STATE = new eBumblebeeLaserStateId();

        public static implicit operator eBumblebeeLaserStateId(string value)
        {
            return ImplicitOperator(value) as eBumblebeeLaserStateId;
        }
    }
    public class BumblebeeLaserState : CommonState
    {
        [SerializeField, TypeSafeEnum(typeof(eBumblebeeLaserStateId))]
        public string m_BumblebeeLaserStateId;

        protected BumblebeeLaserContext m_BumblebeeLaserContext;

        /// <summary>
        /// Copies the id picked in the inspector into StateId when the component wakes.
        /// </summary>
        protected virtual void Awake()
        {
            StateId = m_BumblebeeLaserStateId;
        }

        public override void AssignContext(Context context)
        {
            base.AssignContext(context);

            // The field is null when the context is another type; subclasses use it without
            // checking.
            m_BumblebeeLaserContext = context as BumblebeeLaserContext;
        }

        /// <summary>
        /// Signals the states to disable
        /// </summary>
        public virtual void DisableRobot()
        {

        }

        /// <summary>
        /// Called in the context initalized after states have been assigned
        /// </summary>
        public virtual void Initialize()
        {

        }

        /// <summary>
        /// Called by the context once all projectiles are done; the attacking state overrides it to
        /// stop its sounds.
        /// </summary>
        public virtual void EndMinigame()
        {

        }
    }
}
