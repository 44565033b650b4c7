using UnityEngine;

namespace TelraTia.Extensions
{
    /// <summary>
    /// A hand sliding from one local position to another in m_Duration seconds. At the end of the
    /// slide the hint ends; OnHintEnd is then called only while IsLooping, so the owner can start
    /// the next slide. EndHint ends it without calling OnHintEnd.
    /// </summary>
    public class AnimatedHandPathHint : BaseHint
    {
        [SerializeField] protected Transform m_Hand;
        [SerializeField] protected float m_Duration = 1.0f;

        protected bool m_IsLooping = true;
        protected bool m_IsEnding;
        protected Vector3 m_From;
        protected Vector3 m_To;
        protected float m_Time;

        public bool IsLooping
        {
            get { return m_IsLooping; }
            set { m_IsLooping = value; }
        }

        protected Transform Hand { get { return (m_Hand != null) ? m_Hand : transform; } }

        protected override void Update()
        {
            if (m_IsHinting)
            {
                m_Time += Time.deltaTime;
                Hand.localPosition = Vector3.Lerp(m_From, m_To, (m_Duration > 0.0f) ? m_Time / m_Duration : 1.0f);
            }

            base.Update();
        }

        public virtual void StartHint(Vector3 from, Vector3 to)
        {
            m_From = from;
            m_To = to;
            m_Time = 0.0f;
            m_IsEnding = false;
            Hand.localPosition = from;
            StartHint();
        }

        public override void EndHint()
        {
            m_IsEnding = true;
            StopHint();
        }

        protected override bool IsPassDone()
        {
            return m_Time >= m_Duration;
        }

        protected override void OnHintEnded()
        {
            if (m_IsLooping && !m_IsEnding)
            {
                base.OnHintEnded();
            }
        }
    }
}
