/*
 * Ladder active state variant that replaces the first tutorial voice line with an avalanche intro
 * clip, then queues the same second ladder clip as the base.
 */
using UnityEngine;

public class AvalancheLadderActiveState : LadderActiveState
{
    public AvalancheLadderActiveState()
    : base()
    {
    }

    protected override void PlayTutoVo() {
        CodyController.Instance.Play(new CodyController.sCodyVOData("TUTO_HW_INTRO_AVAL"),CodyController.eAnimationType.Idle,false,true);
        CodyController.Instance.Play(new CodyController.sCodyVOData("TUTO_HW_LADDER_02"),CodyController.eAnimationType.Idle,false,true);
    }
}
