/*
 * Starts the fires and turns off their sound, then reverts the camera vignette over one second
 * when a handler exists. It runs the race outro afterwards.
 */
using UnityEngine;

public class WildfireRaceOutro : RaceOutro
{
    [SerializeField] protected DynamicFireController m_FireController;
	
	public override void OnBegin()
	{
		m_FireController.StartFires(0.5f, 1f, 0f);
		m_FireController.ActivateFireSFX(false);
		
		if(MiniGameCameraHandler.Instance != null)
		{
			MiniGameCameraHandler.Instance.StopVignetteColorationAndRevertToMainColor(1f);
		}
		
		base.OnBegin();
	}
}
