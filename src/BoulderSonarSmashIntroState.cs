/*
 * Intro state that cuts the minigame's electricity when it begins and, 1.5 s later, asks the
 * controller for its initial reveal, passing true.
 */
using System.Collections;
using UnityEngine;

public class BoulderSonarSmashIntroState : BoulderSonarIntroState
{
    public BoulderSonarSmashIntroState()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Stops a pending WaitForPowerDown so the reveal cannot fire after this state is gone.
        StopAllCoroutines();
    }

    public override void OnBegin()
    {
        base.OnBegin();
        ((BoulderSonarController)MinigameController.Instance).ShutDownElectricity();
        StartCoroutine("WaitForPowerDown");
    }

    protected IEnumerator WaitForPowerDown()
    {
        yield return new WaitForSeconds(1.5f);
        (MinigameController.Instance as BoulderSonarController).PlayInitialReveal(true);
    }
}
