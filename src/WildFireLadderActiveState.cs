/*
 * Ladder active state variant that replaces the first tutorial voice line with a wildfire intro
 * clip and keeps the shared second ladder clip.
 */
using UnityEngine;

public class WildfireLadderActiveState : LadderActiveState
{
    public WildfireLadderActiveState()
    : base()
    {
    }

    protected override void PlayTutoVo() {
        CodyController.Instance.Play(new CodyController.sCodyVOData("TUTO_HW_INTRO_WILD"),CodyController.eAnimationType.Idle,false,true);
        CodyController.Instance.Play(new CodyController.sCodyVOData("TUTO_HW_LADDER_02"),CodyController.eAnimationType.Idle,false,true);
    }
}
