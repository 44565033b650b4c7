/*
 * When the minigame intro state ends, it runs the base cleanup and then plays a tutorial
 * voice-over.
 */
using UnityEngine;

public class SmashIntroState : MinigameIntroState {

    public override void OnEnd()
    {
        base.OnEnd();

		VOController.sVOInfo vo = new VOController.sVOInfo(VOTag.TUTO_CH_RACE_02);
		VOController.Instance.PlayVO(vo);
    }
}
