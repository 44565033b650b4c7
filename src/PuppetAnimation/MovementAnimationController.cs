using UnityEngine;

namespace PuppetAnimation
{
    /// <summary>
    /// Faces the puppet the way it last moved: the angle of its last move, NaN (no direction)
    /// until it has moved.
    /// </summary>
    public class MovementAnimationController : IAnimationControlType
    {
        protected bool m_HasPosition;
        protected Vector3 m_LastPosition;
        protected float m_Angle = float.NaN;

        public float Update(Transform transform)
        {
            Vector3 position = transform.position;

            if (m_HasPosition && (position - m_LastPosition).sqrMagnitude > 0.0f)
            {
                m_Angle = Mathf.Atan2(position.y - m_LastPosition.y, position.x - m_LastPosition.x) * Mathf.Rad2Deg;

                if (m_Angle < 0.0f)
                {
                    m_Angle += 360.0f;
                }
            }

            m_HasPosition = true;
            m_LastPosition = position;
            return m_Angle;
        }
    }
}
