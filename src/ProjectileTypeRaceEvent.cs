using System.Collections.Generic;
using UnityEngine;

// Switches the obstacles spawned by the morbots' projectiles from the city set to the forest set
public class ProjectileTypeRaceEvent : RaceEvent {

		/// <summary>
		/// Laser shots differ by stage, while mortars leave the same hole obstacle in both sets.
		/// </summary>
		public static Dictionary<RaceBlastProjectile.eProjectileType, string> m_CityObstacles 
			= new Dictionary<RaceBlastProjectile.eProjectileType, string>() 
			{ 
				{ RaceBlastProjectile.eProjectileType.LASER, "PlasmaLampPost" }, 
				{ RaceBlastProjectile.eProjectileType.MORTAR, "PlasmaHole" } 
			};

		public static Dictionary<RaceBlastProjectile.eProjectileType, string> m_ForestObstacles 
			= new Dictionary<RaceBlastProjectile.eProjectileType, string>() 
			{ 
				{ RaceBlastProjectile.eProjectileType.LASER, "PlasmaTree" }, 
				{ RaceBlastProjectile.eProjectileType.MORTAR, "PlasmaHole" } 
			};

		[SerializeField] protected MorbotsController m_MorbotController = null;

		/// <summary>
		/// Primes the city set at load so the morbots always have a mapping before the event
		/// switches it.
		/// </summary>
		public void Awake()
		{
			//Prime type dictionnart
			m_MorbotController.SetMorbotsProjectileDictionnary(m_CityObstacles);
		}

		public override void StartEvent ()
		{
			// Swapping the reference affects every morbot at once, including shots already in
			// flight.
			base.StartEvent();
			// Change dictionnary reference
			m_MorbotController.SetMorbotsProjectileDictionnary(m_ForestObstacles);
		}
}
