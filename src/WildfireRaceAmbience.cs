/*
 * On Awake, runs a four-second camera filter animation when a camera handler exists.
 */
using UnityEngine;

public class WildfireRaceAmbience : MonoBehaviour
{
	protected void Awake()
	{
		if(MiniGameCameraHandler.Instance != null)
		{
			MiniGameCameraHandler.Instance.AnimateCameraFilter(4f, true);
		}
	}
}
