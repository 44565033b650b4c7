/*
 * When a human spawns on the ladder, plays its help voice line, skipping a null human.
 */
using UnityEngine;

public class AvalancheLadderHumanController : LadderHumansController
{
    protected override void PlaySpawnSFX(HumanContext human)
    {
        if (human != null)
        {
            human.PlayHelpVO();
        }
    }
}
