/*
 * Static store hooks: two notifications with empty bodies, and an age-gate trigger that builds and
 * shows a gate and runs the buy callback only when the gate closes as passed.
 */
using System;
using TelraTia.AgeGates;

public static class StoreCallbacks
{
    #region Public Methods

    public static void PurchaseRestricted()
    {

    }

    public static void InternetNotReachable()
    {

    }

    public static void TriggerAgeGate(Action ageGateBuyCallback)
    {
        var tAgeGateBuilder = new AgeGateBuilder();
        tAgeGateBuilder.Closed += (result) =>
        {
            // Any result other than Passed leaves the callback uncalled, so no purchase goes
            // ahead.
            if (result == AgeGate.eResult.Passed)
            {
                ageGateBuyCallback();
            }            
        };

        tAgeGateBuilder.ShowAgeGate();
    }

    #endregion
}
