/*
 * Each frame, pushes an inspector factor below 1 into the vehicle controller's GlobalTimeScale; a
 * factor of exactly 1 leaves the time scale unchanged.
 */
using UnityEngine;

namespace BumblebeeVehicle
{
	public class OutroSpeedController : MonoBehaviour
	{
		BumblebeeVehicleController m_Controller;

		[SerializeField]
		[Range(0, 1)]
		float m_GlobalTimeScaleFactor = 1;

		private void Start()
		{
			m_Controller = BumblebeeVehicleController.CastedInstance;
		}

		private void Update()
		{
			if (m_GlobalTimeScaleFactor < 1)
			{
				m_Controller.GlobalTimeScale = m_GlobalTimeScaleFactor;
			}
		}
	}
}
