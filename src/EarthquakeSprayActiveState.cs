/*
 * Active spray state that keeps the base start-up steps but plays the earthquake intro voice line
 * instead of the default one.
 */
using UnityEngine;
using sCodyVOData = CodyController.sCodyVOData;
using eAnimationType = CodyController.eAnimationType;

public class EarthquakeSprayActiveState : SprayActiveState
{
    protected override void PlayVo()
    {
        SingletonComponent<CodyController>.Instance.Play(new sCodyVOData("TUTO_HW_SPRAY_INTRO_QUAKE"), eAnimationType.Idle, false, true);
    }
}
