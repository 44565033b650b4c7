/*
 * Moves an object left each unpaused frame, scaled by the global time scale, from a start x toward
 * a stop x. It reports two events: a one-shot dodge callback once its collider's right edge is
 * left of the player's left edge, and a stop callback when it crosses the stop x. Hit disables the
 * collider, which also suppresses the dodge report for that run. Initialize must run before
 * StartMoving, since it sets speed, bounds, start position and direction.
 */
using UnityEngine;
using System;

namespace RescueBots.ZalvimexPrimeDodge
{
	public class Obstacle : MonoBehaviour
	{
		public bool IsMoving { get { return m_IsMoving; } }
		public Vector3 FrontPosition {  get { return m_FrontAnchor.position; } }

		protected Vector3 m_StartPosition;
		protected Vector3 m_CurrentDirection;
		
		[SerializeField] private Collider m_Collider;
		[SerializeField] private GameObject m_Visuals;
		[SerializeField] private Transform m_FrontAnchor;

		private float m_PlayerLeftExtent;
		private float m_Speed;
		private float m_StopX;
		private bool m_IsMoving;

		private Action m_OnObstacleStop;

		private Action m_SuccessfulDodge;
		private Action m_OnHit;

		private void Update()
		{
			if( PauseManager.Instance.IsPaused || !m_IsMoving )
			{
				return;
			}

			// Movement is multiplied by DodgeController.GlobalTimeScale so slow motion also slows
			// obstacles. For example, speed 750 at scale 0.1 moves 75 units per second.
			transform.position += m_CurrentDirection * m_Speed * Time.deltaTime * DodgeController.GlobalTimeScale;

			if( transform.position.x < m_StopX )
			{
				StopMoving();
			}

			if( m_Collider.enabled )
			{
				if( m_Collider.transform.position.x + m_Collider.bounds.extents.x < m_PlayerLeftExtent )
				{
					if( m_SuccessfulDodge != null )
					{
						m_SuccessfulDodge();
						// Nulled so the dodge is reported once per run. StartMoving supplies a
						// fresh callback.
						m_SuccessfulDodge = null;
					}
				}
			}
		}

		public virtual void Initialize( float speed, float stopX, float startX, float playerLeftExtent, Action onObstacleStop )
		{
			m_Speed = speed;
			m_StopX = stopX;
			m_PlayerLeftExtent = playerLeftExtent;

			m_StartPosition = transform.position;
			m_StartPosition.x = startX;
			transform.position = m_StartPosition;
			
			m_CurrentDirection = Vector3.left;

			m_OnObstacleStop = onObstacleStop;
		}

		public virtual void StartMoving(Action successfulDodge)
		{
			m_IsMoving = true;
			m_Collider.enabled = true;
			transform.position = m_StartPosition;

			m_SuccessfulDodge = successfulDodge;
		}

		public virtual void Hit()
		{
			m_Collider.enabled = false;

			if( m_OnHit != null )
			{
				m_OnHit();
				m_OnHit = null;
			}
		}

		protected virtual void StopMoving()
		{
			m_IsMoving = false;
			m_SuccessfulDodge = null;

			if(m_OnObstacleStop != null)
			{
				m_OnObstacleStop();
			}
		}
	}
}
