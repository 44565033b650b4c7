/*
 * Intro state that keeps touches disabled, so no spraying can happen during the intro.
 */
using sCodyVOData = CodyController.sCodyVOData;
using eAnimationType = CodyController.eAnimationType;


public class SprayIntroState : MinigameIntroState
{
    public override void OnBegin()
    {
        base.OnBegin();
        m_MinigameContext.MinigameController.DisableTouches();
    }
}
