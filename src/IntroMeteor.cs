/*
 * Handles the intro meteor's impact. It shakes the camera, fires the flash lights, hides the
 * falling meteor and its shadow, and starts the flash timer. It then tells the volcano intro state
 * that the meteor has fallen and swaps the fly-by sound loop for the explosion sound.
 */
using UnityEngine;

public class IntroMeteor : MeteorRaceObstacle
{
    private static readonly Vector3 FLASH_OFFSET = new Vector3(-200, 100, 0);

    protected override void OnMeteorFallen()
    {
        if (MiniGameCameraHandler.Instance != null)
        {
            MiniGameCameraHandler.Instance.ShakeCamera(1.0f);
        }

        if (m_MeteorFlash != null)
        {
            // Example: with an aspect of 1.5 the base point is (768, -384, -50), and the offset
            // moves the flash to (568, -284, -50).
            m_MeteorFlashContainer.transform.position = new Vector3(512.0f * CameraManager.Instance.MainCamera.aspect, -384.0f, -50.0f) + FLASH_OFFSET;
            foreach (FlickeringLightSource lightSource in m_MeteorFlash)
            {
                lightSource.Animate();
            }
        }
        m_CheckPosition = true;

        m_MeteorSmoke.Stop();

        m_FallingMeteor.SetActive(false);
        m_FallingMeteorShadow.SetActive(false);

        m_FlashTimer.Start();

        ((BoulderSonarVolcanoIntroState)MinigameController.Instance.Context.GetState(eMinigameStateId.INTRO_STATE)).OnMeteorFallen();

        AudioManager.Instance.StopLoopingSFX("TRBGRH_CR_CometFliesBy_LOOP");
        AudioManager.Instance.PlaySFX("TRBGRH_CR_CometExplodes");
    }

    /// <summary>
    /// Overridden with an empty body, so the end of the flash timer triggers nothing for this
    /// meteor.
    /// </summary>
    protected override void OnFlashTimerDone()
    {
    }
}
