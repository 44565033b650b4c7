/*
 * Extends the generic pool so each fetched projectile is ready to use. It is placed at the given
 * position, its path targets the bumblebee position, its hint is hidden, and any flipper is reset
 * to the default angles supplied at construction. One reused field holds the projectile being
 * prepared, so each Get overwrites the previous reference.
 */
using UnityEngine;
using System;
using TelraTia.Extensions;
using TelraTia.Patterns.Pooling.Generic;

namespace RescueBots.BumblebeeLaser
{
	public class ProjectilePool : Pool<Projectile>
	{
		private Projectile m_TempProjectile;
		private Vector3 m_DefaultEulerAngles;
		private Vector3 m_TempVector;
		private Vector2 m_Direction;

		public ProjectilePool (Vector3 defaultEulerAngles, Func<Projectile> factoryFunction, Action<Projectile> onRelease) 
		: base(factoryFunction: factoryFunction, onRelease: onRelease)
		{
			m_DefaultEulerAngles   = defaultEulerAngles;
		}

		public Projectile Get (Vector3 position,  Vector3 bumblebeePosition, bool rotateProjectile = true)
		{
			m_TempProjectile = Get ();
			m_TempProjectile.transform.position 	= position;
			// The bumblebee position is passed as the move target, so the projectile's path ends
			// there.
			m_TempProjectile.UpdateMoveTime (bumblebeePosition);
			m_TempProjectile.HideHint ();

			if (m_TempProjectile.Flipper != null) {
				m_TempProjectile.Flipper.FlipToOriginal ();
				m_TempProjectile.Flipper.transform.localEulerAngles = m_DefaultEulerAngles;
			}

			// The direction runs from the bumblebee to the spawn point and is reversed, with a
			// flip, when the spawn point lies to the left. For example, spawn (0,0) with bumblebee
			// (10,0) gives (-1,0), reversed to (1,0). Spawn (10,0) with bumblebee (0,0) keeps
			// (1,0).
			if (rotateProjectile) {
				m_TempProjectile.transform.right = Vector2.zero;
				m_Direction = (position - bumblebeePosition).normalized;

				if (position.x < bumblebeePosition.x) {
					if (m_TempProjectile.Flipper != null) {
						m_TempProjectile.Flipper.FlipToReverse ();
					}
					m_Direction *= -1;
				}

				m_TempProjectile.transform.right = m_Direction;
			}

			return m_TempProjectile;
		}
	}
}
