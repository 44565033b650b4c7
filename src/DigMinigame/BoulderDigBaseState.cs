/*
 * Base for boulder-dig states: Awake copies the inspector id into StateId, and a typed context
 * reference is kept whenever a BoulderDigContext is assigned.
 */
using UnityEngine;

namespace DigMinigame
{
    public class BoulderDigBaseState : State
    {
        [TypeSafeEnum(typeof(eBoulderDigStateId)), SerializeField, ReadOnly]
        protected string m_BoulderDigStateId;
        protected BoulderDigContext m_Context;

        public virtual void Awake()
        {
            StateId = m_BoulderDigStateId;
        }

        public override void AssignContext(Context context)
        {
            base.AssignContext(context);
            if (context is BoulderDigContext)
            {
                // Stays null for any other context type, which makes OnBegin search the parents
                // for one.
                m_Context = m_CurrentContext as BoulderDigContext;
            }
        }

        public override void OnBegin()
        {
            if (m_Context == null)
            {
                // Falls back to the nearest Context in the parents when none was assigned
                // beforehand.
                CurrentContext = GetComponentInParent<Context>();
            }
            base.OnBegin();
        }
    }
}
