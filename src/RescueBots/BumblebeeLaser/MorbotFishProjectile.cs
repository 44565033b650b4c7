/*
 * Moves a projectile along a quadratic Bezier arc from its start to its target. UpdateMoveTime
 * sets the control point, and UpdatePosition advances along the curve by delta time scaled with
 * the laser controller's global time scale, which also sets the animator speed. On each step the
 * projectile is turned to follow the path.
 */
using UnityEngine;
using TelraTia.Math;
using TelraTia.Extensions;
using TelraTia.Animations2D;

namespace RescueBots.BumblebeeLaser
{
	public class MorbotFishProjectile : Projectile
	{
		const float ARC_OFFSET = 400f;

		private Vector2 m_Direction;
		private Vector3 m_NextPosition;
		private Vector3 m_MiddlePosition;

		public override void UpdateMoveTime (Vector3 target)
		{
			base.UpdateMoveTime (target);

			m_MiddlePosition.x = (m_StartPosition.x + m_TargetPosition.x) / 2;
			m_MiddlePosition.z = m_StartPosition.z;
			// Starts above 384 get a control point 150 above the midpoint height of start and
			// target. Lower starts get one ARC_OFFSET above the start; for example, a start y of
			// 100 gives a control y of 500.
			if (m_StartPosition.y > 384) {
				m_MiddlePosition.y = ((m_StartPosition.y + m_TargetPosition.y) / 2) + 150f;
			} else {
				m_MiddlePosition.y = m_StartPosition.y + ARC_OFFSET;
			}
		}

		public override void UpdatePosition ()
		{
			m_Animator.Speed    = LaserController.GlobalTimeScale;
			m_CurrentMoveTime  += Time.deltaTime * LaserController.GlobalTimeScale;
			m_NextPosition 		= Bezier.Quadratic (m_CurrentMoveTime / m_MoveTime, m_StartPosition, m_MiddlePosition, m_TargetPosition);
			m_Direction         = (transform.position - m_NextPosition).normalized;

			// Flipped while the projectile is left of its target, so transform.right then points
			// toward travel. To the right of the target, it keeps pointing back along the path.
			if (transform.position.x < m_TargetPosition.x) {
				m_Direction *= -1;
			}

			transform.position 	= m_NextPosition;
			transform.right 	= m_Direction;
		}
	}
}
