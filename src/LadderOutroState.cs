/*
 * Outro for the ladder minigame. It sends the heatwave truck off screen, finishes the outro
 * through the truck's move-done callback, and plays the all-civilians-rescued voice lines.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class LadderOutroState : MinigameOutroState
{
    public LadderOutroState()
    : base()
    {
    }

    public override void OnBegin() {
        base.OnBegin();
        GetHeatwaveOutOfGame();
        CodyController.Instance.Play(CodyVOs.ALL_CIVILIANS_RESCUED_VOS,CodyController.eAnimationType.Idle,true,true);
    }

    protected void GetHeatwaveOutOfGame() {
        (MinigameController.Instance as LadderController).Heatwave.m_OnMoveDone = OnOutroCompleted;
        (MinigameController.Instance as LadderController).Heatwave.ExitScene();
    }
    protected override void OnOutroCompleted() {
        // After the base completion runs, this handler removes itself from the truck's callback.
        base.OnOutroCompleted();
        (MinigameController.Instance as LadderController).Heatwave.m_OnMoveDone -= OnOutroCompleted;
    }
}
