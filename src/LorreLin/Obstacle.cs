/*
 * Adds a slow-motion flag to the base obstacle and counts as front line when its local y inside
 * the pattern is about zero.
 */
using UnityEngine;

namespace LorreLin
{
    public class Obstacle : BaseObstacle
    {
        [SerializeField]
        private bool m_UseSlowMotion;

        public bool EnableSlowMotion
        {
            get { return m_UseSlowMotion; }
        }

        public bool IsFrontLine
        {
            get { return Mathf.Approximately(transform.localPosition.y, 0.0f); }
        }
    }
}
