/*
 * Before the shared race intro setup, animates the camera filter over 4 seconds when a camera
 * handler exists, and turns the fire sound on.
 */
using UnityEngine;

public class WildfireRaceIntro : RaceIntro
{
	[SerializeField] protected DynamicFireController m_FireController;
	
    public override void InitializeIntro()
	{
		if(MiniGameCameraHandler.Instance != null)
		{
			MiniGameCameraHandler.Instance.AnimateCameraFilter(4f, true);
		}
		
		m_FireController.ActivateFireSFX(true);
        base.InitializeIntro();
    }
}
