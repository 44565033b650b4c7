/*
 * Outro state that, after the base outro begins, plays the spray outro voice-over lines unless the
 * current disaster is MORBOTS.
 */
using UnityEngine;

public class SprayOutroState : MinigameOutroState {    
    public SprayOutroState(){
    }

    public override void OnBegin() {
        base.OnBegin();
        if (MissionManager.Instance.CurrentDisaster != GameEnums.eDisasterType.MORBOTS) {
            SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_SprayOutroVOs.ToArray(), CodyController.eAnimationType.Idle, true, true);
        }
    }
}
