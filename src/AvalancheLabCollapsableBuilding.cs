/*
 * Adds extra visuals to the base building collapse. After the base collapse starts, it hides the
 * mask object. When they are assigned, it also plays the snow pile's falling clip and the particle
 * system.
 */
using UnityEngine;

public class AvalancheLabCollapsableBuilding : CollapsableBuilding
{
	protected const string SNOW_PILE_ANIMATION_NAME = "Falling";

	[SerializeField]
	protected GameObject 		m_Mask;
	[SerializeField]
	protected Animation 		m_SnowPileAnimation;
	[SerializeField]
	protected ParticleSystem 	m_ParticleSystem;

	protected override void Collapse ()
	{
		base.Collapse ();
		m_Mask.SetActive (false);

		if (m_SnowPileAnimation != null) {
			m_SnowPileAnimation.Play (SNOW_PILE_ANIMATION_NAME);
		}

		if (m_ParticleSystem != null) {
			m_ParticleSystem.Play ();
		}
	}
}
