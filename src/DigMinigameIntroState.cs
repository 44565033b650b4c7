/*
 * Dig-minigame intro state. OnBegin takes the boulder from the running DigMinigameController,
 * disables camera shake until OnEnd, and starts a coroutine. The coroutine waits 1.5 s, makes the
 * camera follow the intro target and zooms in. Then it plays a voice line chosen by the current
 * disaster and waits a fixed 3.5 s, not the line's length. Last, the camera follows the boulder
 * and OnIntroVOCompleted marks the state done. Subclasses hook in by overriding PlayIntroVO or
 * OnIntroVOCompleted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using AppEvents;

public class DigMinigameIntroState : MinigameIntroState
{
    protected const float CAMERA_MAX_SPEED = 500.0f;
    protected const float CAMERA_MAX_ZOOM_SPEED = 1.25f;
    protected const float CAMERA_FULLSCREEN_SIZE = 275;
    protected const float CAMERA_ZOOMED_IN_SIZE = 250;

    [SerializeField]
    protected Transform m_IntroTarget1;

    /// <summary>
    /// Taken in OnBegin; DigMinigameController must be the active MinigameController or the cast
    /// gives null.
    /// </summary>
    protected DigMinigame.BoulderDigContext m_Boulder;
    /// <summary>
    /// Not reset between runs, so once it reaches 1 a later zoom ends at once.
    /// </summary>
    protected float m_ZoomRatio = 0.0f;
    protected float m_ZoomVelocity = 0.0f;
    protected float m_ZoomSmoothTime = 0.3f;

    //***********************************************************
    // MinigameState overrides
    //***********************************************************
    public override void OnBegin()
    {
        base.OnBegin();
        m_Boulder = (MinigameController.Instance as DigMinigameController).Boulder;
        StartCoroutine("PlaySequenceIntro");
        MiniGameCameraHandler.Instance.CanShake = false;
    }

    public override void OnEnd()
    {
        base.OnEnd();
        MiniGameCameraHandler.Instance.CanShake = true;
    }

    //***********************************************************
    // Functions
    //***********************************************************
    protected IEnumerator PlaySequenceIntro()
    {
        yield return new WaitForSeconds(1.5f);
        MiniGameCameraHandler.Instance.Follow(m_IntroTarget1.gameObject, CAMERA_MAX_SPEED);
        // Waiting here makes the voice line start only after the zoom has finished.
        yield return StartCoroutine("CameraZoomIn");

        PlayIntroVO();
        yield return new WaitForSeconds(3.5f);

        MiniGameCameraHandler.Instance.Follow(m_Boulder.gameObject, CAMERA_MAX_SPEED);
        OnIntroVOCompleted();
    }

    protected IEnumerator CameraZoomIn()
    {
        while (m_ZoomRatio < 1.0f)
        {
            // The ratio is damped toward 250, not 1, with its speed capped at 1.25 per second. So
            // it passes 1 after about 0.8 s or more and the loop exits.
            m_ZoomRatio = Mathf.SmoothDamp(m_ZoomRatio, CAMERA_ZOOMED_IN_SIZE, ref m_ZoomVelocity, m_ZoomSmoothTime, CAMERA_MAX_ZOOM_SPEED);
            // Lerp clamps its ratio, so the orthographic size goes from 275 down to exactly 250.
            MiniGameCameraHandler.MainCamera.orthographicSize = Mathf.Lerp(CAMERA_FULLSCREEN_SIZE, CAMERA_ZOOMED_IN_SIZE, m_ZoomRatio);
            yield return null;
        }
    }

    protected virtual void PlayIntroVO()
    {
        // Can be null in some dig minigames for testing
        if (CodyController.Instance == null)
        {
            return;
        }

        // Play VO and wait for end
        var voData = new CodyController.sCodyVOData();
        switch (MissionManager.Instance.CurrentDisaster)
        {
            case GameEnums.eDisasterType.VOLCANO:
                voData = new CodyController.sCodyVOData("TUTO_BO_DIG_01");
                break;

            case GameEnums.eDisasterType.WILDFIRE:
                voData = new CodyController.sCodyVOData("TUTO_BO_DIG_02");
                break;

            case GameEnums.eDisasterType.AVALANCHE:
                voData = new CodyController.sCodyVOData("TUTO_BO_DIG_03");
                break;

            case GameEnums.eDisasterType.MORBOTS:
                voData = new CodyController.sCodyVOData("TUTO_BO_DIG_05");
                break;
            default:
                break;
        }

        CodyController.Instance.Play(voData, CodyController.eAnimationType.Idle);
    }

    protected virtual void OnIntroVOCompleted()
    {
        // Marking the state done lets the state machine move past the intro.
        IsDone = true;
    }
}
