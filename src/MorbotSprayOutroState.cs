/*
 * Outro state for this variant that plays the payoff voice line once the base outro has begun.
 */
using UnityEngine;
using sCodyVOData = CodyController.sCodyVOData;
using eAnimationType = CodyController.eAnimationType;

public class MorbotSprayOutroState : MinigameOutroState
{
    public override void OnBegin()
    {
        base.OnBegin();

        SingletonComponent<CodyController>.Instance.Play(new sCodyVOData("PAYOFF_MG_HW_01"), eAnimationType.Idle, true, true);
    }
}
