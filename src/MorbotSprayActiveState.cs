/*
 * Active spray state that replaces the default voice line with two lines, requested one after the
 * other.
 */
using UnityEngine;

public class MorbotSprayActiveState : SprayActiveState
{
    protected override void PlayVo()
    {
        SingletonComponent<CodyController>.Instance.Play(new CodyController.sCodyVOData("TUTO_HW_SPRAY_06"), CodyController.eAnimationType.Idle, false, true);
        SingletonComponent<CodyController>.Instance.Play(new CodyController.sCodyVOData("TUTO_HW_SPRAY_07"), CodyController.eAnimationType.Idle, false, true);
    }
}
