/*
 * Tracks one repairable segment as a ratio from 0 to 1 and swaps between a broken and a repaired
 * sprite. An optional particle effect plays while the segment is broken. Repair adds partial
 * progress until the ratio reaches 1, then applies the repaired visuals. SetAsBroken and
 * SetAsRepaired set the state outright.
 */
using UnityEngine;

public class CircuitConnection : MonoBehaviour {
	[SerializeField]
	protected float m_CurrentRepairedRatio;

	[SerializeField]
	protected LandanoSprite m_RepairedSprite;

	[SerializeField]
	protected LandanoSprite m_BrokenSprite;

	[SerializeField]
	protected ParticleSystem m_ParticleSystem;

	//------------------------------------------------------------------------/
	// Properties                                                             /
	//------------------------------------------------------------------------/

	public bool IsRepaired {
		// Exact equality holds after repairs because Repair clamps any overshoot to exactly 1f;
		// for example 0.6 plus 0.5 becomes 1.
		get { return m_CurrentRepairedRatio == 1f; }
	}

	//------------------------------------------------------------------------/
	// Public Methods                                                         /
	//------------------------------------------------------------------------/

	public virtual void SetAsBroken() {
		// Sprites are swapped and the ratio reset before emitting, so the particles start with the
		// broken visuals already shown.
		m_BrokenSprite.gameObject.SetActive(true);
		m_RepairedSprite.gameObject.SetActive(false);

		m_CurrentRepairedRatio = 0f;

		Emit();
	}

	public virtual void SetAsRepaired() {
		m_BrokenSprite.gameObject.SetActive(false);
		m_RepairedSprite.gameObject.SetActive(true);
		m_CurrentRepairedRatio = 1f;
		StopEmit();
	}

	public virtual void Repair(float addedRatio) {
		// Below the threshold only the ratio changes; sprites and particles stay in their broken
		// state until it reaches 1.
		m_CurrentRepairedRatio += addedRatio;
		if(m_CurrentRepairedRatio >= 1f) {
			m_CurrentRepairedRatio = 1f;
			SetAsRepaired();
		}
	}

	public virtual void InstantRepair() {
		// Skips accumulation and applies the repaired state directly.
		SetAsRepaired();
	}

	//------------------------------------------------------------------------/
	// Private Methods                                                        /
	//------------------------------------------------------------------------/

	protected virtual void Emit() {
		// The particle system is optional; without one, broken and repaired differ only by sprite.
		if(m_ParticleSystem != null) {
			m_ParticleSystem.Play();
		}
	}

	protected virtual void StopEmit() {
		if(m_ParticleSystem != null) {
			m_ParticleSystem.Stop();
		}
	}
}
