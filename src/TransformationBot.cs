/*
 * Scrubs a paused Transform animation by a 0–1 ratio and queues one of three transform sounds as
 * the ratio moves, chosen by how far the motion has progressed in its current direction.
 * Initialize, run from Start or the first SetRatio, plays and then pauses the clip. SetRatio then
 * tracks the direction of motion and calls PlaySFX, whose flags ResetAddedSound keeps from
 * repeating the last sound.
 */
using UnityEngine;

public class TransformationBot : MonoBehaviour
{
    [SerializeField]
    protected LandanoAnimatedSprite									m_Animation;
	[SerializeField]
    protected bool													m_ShouldPlayReverse;
    protected bool													m_IsInitialized;
	protected bool													m_IsTransformToAutoBot;
    protected float													m_CurrentRatio;
    /// <summary>
    /// -1 means no ratio has been seen yet; the first SetRatio only records its value, so it sets
    /// no direction and plays no sound.
    /// </summary>
    protected float													m_LastRatio = -1f;
	protected bool[]												m_SoundsIsAdded = new bool[3];
	protected int													m_CurrentSoundAddedIndex = -1;

	protected virtual void Start () {
		if (m_Animation != null && !m_IsInitialized) {
			Initialize ();
		}
	}

	public virtual void SetRatio (float ratio, bool playSFX = true) {
		m_CurrentRatio = Mathf.Clamp01 (m_ShouldPlayReverse ? 1 - ratio : ratio);
        if (m_LastRatio == -1) {
            m_LastRatio = m_CurrentRatio;
        }
        var tempCachedValue = m_IsTransformToAutoBot;
        if (m_CurrentRatio != m_LastRatio) {
            // True when the ratio decreases; a change of direction clears the queued sounds and
            // resets the flags.
            m_IsTransformToAutoBot = m_CurrentRatio < m_LastRatio;
            if (tempCachedValue != m_IsTransformToAutoBot) {
                AudioManager.Instance.ClearQueueSFX();
                ResetAddedSound();
            }
            if (playSFX) {
                // Progress in the current direction, e.g. falling from 0.6 to 0.5 gives 1 - 0.5 =
                // 0.5, which lies in the first sound's band.
                PlaySFX(m_IsTransformToAutoBot ? (1 - m_CurrentRatio) : m_CurrentRatio);
            }
            m_LastRatio = m_CurrentRatio;
        }

		if (!m_IsInitialized) {
			Initialize ();
		}
		if (m_Animation != null) {
			m_Animation.SetRatio (m_CurrentRatio);
		}
	}

    protected virtual void Initialize () {
		m_IsInitialized = true;
		m_Animation.Play ("Transform", false);
		m_Animation.Pause ();
	}

    protected virtual void PlaySFX(float ratio) {
        // Bands: [0.33, 0.66) queues the first sound, [0.66, 1) the second and exactly 1 the
        // third; below 0.33 nothing is queued.
        if (ratio < 0.66f && ratio >= 0.33f && !m_SoundsIsAdded[0]) {
            AudioManager.Instance.PlayQueuedSFX("TRBGRH_TR_Transform_1", false);
            m_CurrentSoundAddedIndex = 0;
        } else if (ratio == 1 && !m_SoundsIsAdded[2]) {
            AudioManager.Instance.PlayQueuedSFX("TRBGRH_TR_Transform_3", false);
            m_CurrentSoundAddedIndex = 2;
        } else if (ratio < 1.0f && ratio >= 0.66f && !m_SoundsIsAdded[1]) {
            AudioManager.Instance.PlayQueuedSFX("TRBGRH_TR_Transform_2", false);
            m_CurrentSoundAddedIndex = 1;
        }
        if (m_CurrentSoundAddedIndex != -1) {
            m_SoundsIsAdded[m_CurrentSoundAddedIndex] = true;
        }
        // Clears every flag except the last queued index, so the same sound never queues twice in
        // a row.
        ResetAddedSound();
    }

	protected virtual void ResetAddedSound() {
		for (int i = 0; i < m_SoundsIsAdded.Length; i++) {
			if (i != m_CurrentSoundAddedIndex) {
				m_SoundsIsAdded[i] = false;
			}
		}
	}
}
