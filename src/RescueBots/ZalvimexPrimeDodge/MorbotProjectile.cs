/*
 * A boss projectile Obstacle. It is hidden after Initialize, shown and launched from a
 * caller-given position on each StartMoving, then hidden and put back there on stop. No stop
 * callback is passed, so stopping triggers nothing further.
 */
using UnityEngine;
using System;

namespace RescueBots.ZalvimexPrimeDodge
{
	public class MorbotProjectile : Obstacle
	{
		public void Initialize( float speed, float stopX, float playerLeftExtent )
		{
			base.Initialize( speed, stopX, 0f, playerLeftExtent, null );
			gameObject.SetActive( false );
		}

		public void StartMoving( bool jump, Vector3 startPosition, Action successfulDodge )
		{
			m_StartPosition = startPosition;
			transform.right = m_CurrentDirection;
			gameObject.SetActive( true );
			base.StartMoving( successfulDodge );
		}

		protected override void StopMoving( )
		{
			base.StopMoving();
			gameObject.SetActive( false );
			transform.position = m_StartPosition;
		}
	}
}
