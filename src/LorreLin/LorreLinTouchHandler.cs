/*
 * Turns touch input into character movement. OnTouchBegan and OnTouchMoved store the touch point
 * in world space, and OnTouchEnded clears the touch flag. Update calls Seek every unpaused frame
 * while the touch is held, so the character keeps closing on the last point even if the finger
 * stops. Touch x positions are also passed to the lane-change sound controller at begin, move and
 * end.
 */
using UnityEngine;

namespace LorreLin
{
    public class LorreLinTouchHandler : MonoBehaviour
    {
        [SerializeField]
        private LorreLinCharacter m_Character;

        [SerializeField]
        private Transform m_LeftBounds;

        [SerializeField]
        private Transform m_RightBounds;

        [SerializeField]
        private LaneChangeSFXController m_SFXController;

        private bool m_IsTouchDown;
        private MinMaxFloat m_SeekBounds;
        private Vector3 m_CurrentTouchPosition;

        private void Awake()
        {
            // The bounds are inset by the collider's half-width so that its edge, not its center,
            // stops at each marker. For example, a left marker at x=-5 with extents 1 gives a
            // minimum of -4. The inset is computed once, from the collider bounds at Awake.
            m_SeekBounds = new MinMaxFloat(m_LeftBounds.position.x + m_Character.Collider.bounds.extents.x, m_RightBounds.transform.position.x - m_Character.Collider.bounds.extents.x);
        }

        private void Update()
        {
            if (PauseManager.Instance.IsPaused == false &&
                m_IsTouchDown)
            {
                m_Character.Seek(m_CurrentTouchPosition, m_SeekBounds);
            }
        }

        public bool OnTouchBegan(TouchEvent evt)
        {
            m_IsTouchDown = true;
            // Only the x of this point matters for movement, because Seek replaces z and y with
            // the character's own values.
            m_CurrentTouchPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(evt.position);

            m_SFXController.SetInitialPosition(m_CurrentTouchPosition.x);

            return true;
        }

        public void OnTouchMoved(TouchEvent evt)
        {
            m_CurrentTouchPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(evt.position);

			m_SFXController.OnTouchPositionMove(m_CurrentTouchPosition.x);
        }

        public void OnTouchEnded(TouchEvent evt)
        {
            m_IsTouchDown = false;

            // The sound uses the last stored touch x, because the end event's own position is not
            // read.
            m_SFXController.PlayLaneChangeSFX(m_CurrentTouchPosition.x);
        }
    }
}
