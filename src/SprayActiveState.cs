/*
 * Active state of the spray minigame: enables touches, plays a voice line through the overridable
 * PlayVo, and calls SprayController.InitateHint, which shows a hint and restarts the hint timer.
 */
using UnityEngine;
using sCodyVOData = CodyController.sCodyVOData;
using eAnimationType = CodyController.eAnimationType;

public class SprayActiveState : MinigameActiveState
{
    #region Interface
    public override void OnBegin()
    {
        base.OnBegin();

        m_MinigameContext.MinigameController.EnableTouches();
        PlayVo();
        (m_MinigameContext.MinigameController as SprayController).InitateHint();
    }
    #endregion

    #region Protected Methods
    protected virtual void PlayVo()
    {
        SingletonComponent<CodyController>.Instance.Play(new sCodyVOData("TUTO_HW_SPRAY_01"), eAnimationType.Idle, false, true);
    }
    #endregion

}
