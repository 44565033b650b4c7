/*
 * Intro for the ladder minigame. After a one-second wait it moves the camera to the intro target.
 * Once the camera arrives, it drives the heatwave truck in, and it marks the intro done when the
 * truck's move callback fires. Each callback removes itself before the next step runs.
 */
using System.Collections;
using UnityEngine;

public class LadderIntroState : MinigameIntroState
{
    protected const float CAMERA_SPEED = 400f;
    [SerializeField]
    protected Transform m_IntroTarget;
    public LadderIntroState()
    : base()
    {
    }

    public override void OnBegin() {
        base.OnBegin();
        // The coroutine is started by name, so this string must match the PlaySequenceIntro
        // method.
        StartCoroutine("PlaySequenceIntro");
    }

    protected IEnumerator PlaySequenceIntro() {
        yield return new WaitForSeconds(1f);
        CameraMoveToButtom();
    }

    protected void CameraMoveToButtom() {
        MiniGameCameraHandler.Instance.MoveTo(m_IntroTarget.position,CAMERA_SPEED);
        MiniGameCameraHandler.Instance.m_OnMovementDone = GetHeatwaveIntroGame;
    }

    protected void GetHeatwaveIntroGame() {
        MiniGameCameraHandler.Instance.m_OnMovementDone -= GetHeatwaveIntroGame;
        (MinigameController.Instance as LadderController).Heatwave.m_OnMoveDone = OnIntroCompleted;
        (MinigameController.Instance as LadderController).Heatwave.EnterScene();
    }

    protected virtual void OnIntroCompleted() {
        (MinigameController.Instance as LadderController).Heatwave.m_OnMoveDone -= OnIntroCompleted;
        IsDone = true;
    }
}
