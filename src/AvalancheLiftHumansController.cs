/*
 * After the base anchor refresh, walks the spawn anchors and links each one to its child human
 * only while that human is in the need-help state, clearing the link otherwise.
 */
using UnityEngine;

public class AvalancheLiftHumansController : HumansController
{
    public override void UpdateSpawnerAnchor()
    {
        base.UpdateSpawnerAnchor();
        foreach(var anchor in m_SpawnAnchors)
        {
            var spawnAnchor = anchor.GetComponent<SpawnAnchor>();

            if(spawnAnchor == null)
            {
                // Stops at the first anchor with no SpawnAnchor component, so the anchors after it
                // keep their previous assignment.
                break;
            }

            var human = anchor.GetComponentInChildren<HumanContext>();

            if (human != null && human.CurrentState.StateId == eHumanStateId.NEED_HELP_STATE)
            {
                spawnAnchor.AssignedHumanContext = human;
            }
            else
            {
                spawnAnchor.AssignedHumanContext = null;
            }
        }
    }
}
