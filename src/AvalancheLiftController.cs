/*
 * Links the lift minigame to its collapsable buildings. When the intro plays, each building is
 * told its anchors were populated. After each lift, the spawner anchor is updated before every
 * building is told an anchor emptied, so each building checks whether it is empty only after that
 * update.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvalancheLiftController : LiftController
{
	[SerializeField]
	protected List<CollapsableBuilding> 		m_CollapsableBuildings = new List<CollapsableBuilding> ();

	public override void OnHumanLifted ()
	{
		base.OnHumanLifted ();

		m_HumanController.UpdateSpawnerAnchor ();
		foreach (CollapsableBuilding collapsableBuilding in m_CollapsableBuildings) {
			collapsableBuilding.OnSpawnAnchorEmptied ();
		}
	}

	public override void PlayIntro ()
	{
		base.PlayIntro ();
		foreach (CollapsableBuilding building in m_CollapsableBuildings) {
			building.OnSpawnAnchorPopulated ();
		}
	}
}
