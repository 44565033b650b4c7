using UnityEngine;

namespace TelraTia.LandanoAnimations
{
    /// <summary>
    /// Turns its object every frame around m_Axis (local space) at m_TurnSpeed degrees per second,
    /// times TurnSpeedMultiplier.
    /// </summary>
    public class RotateUpdate : MonoBehaviour
    {
        [SerializeField]
        protected Vector3 m_Axis = Vector3.forward;

        [SerializeField]
        protected float m_TurnSpeed = 360f;

        public float TurnSpeedMultiplier { get; set; }

        private void Awake()
        {
            TurnSpeedMultiplier = 1f;
        }

        private void Update()
        {
            transform.Rotate(m_Axis, m_TurnSpeed * TurnSpeedMultiplier * Time.deltaTime, Space.Self);
        }
    }
}
