using UnityEngine;

namespace TelraTia.LandanoAnimations
{
    /// <summary>
    /// While shaking, moves its object each frame to a random offset of up to m_Magnitude around
    /// the place it had when the shake began; StopShaking puts it back there.
    /// </summary>
    public class ShakeTransform : MonoBehaviour
    {
        [SerializeField]
        protected float m_Magnitude = 5f;

        private bool m_IsShaking = false;
        private Vector3 m_RestPosition;

        public void Shake()
        {
            if (!m_IsShaking)
            {
                m_IsShaking = true;
                m_RestPosition = transform.localPosition;
            }
        }

        public void StopShaking()
        {
            if (m_IsShaking)
            {
                m_IsShaking = false;
                transform.localPosition = m_RestPosition;
            }
        }

        private void Update()
        {
            if (m_IsShaking)
            {
                Vector2 offset = Random.insideUnitCircle * m_Magnitude;
                transform.localPosition = m_RestPosition + new Vector3(offset.x, offset.y, 0f);
            }
        }
    }
}
