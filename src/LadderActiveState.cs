/*
 * Active phase of the ladder minigame. On begin it queues two tutorial voice lines through
 * PlayTutoVo and then starts the first-time hint.
 */
using UnityEngine;

public class LadderActiveState : MinigameActiveState
{
    public LadderActiveState()
    : base()
    {
    }

    public override void OnBegin() {
        base.OnBegin();
        PlayTutoVo();
        (MinigameController.Instance as LadderController).StartFTUXHint();
    }

    /// <summary>
    /// The avalanche and wildfire variants override this and replace only the first clip.
    /// </summary>
    protected virtual void PlayTutoVo() {
        CodyController.Instance.Play(new CodyController.sCodyVOData("TUTO_HW_LADDER_01"),CodyController.eAnimationType.Idle,false,true);
        CodyController.Instance.Play(new CodyController.sCodyVOData("TUTO_HW_LADDER_02"),CodyController.eAnimationType.Idle,false,true);
    }
}
