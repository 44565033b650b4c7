/*
 * Plays a lava outro. After a fixed wait, heat particles stop, steam and a sound start, and a
 * shader ratio ramps from 0 to 1 before the lava animation is hidden. After a final wait the
 * stored callback runs once and is cleared.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class HotLavaController : MonoBehaviour, IOutroController {

	const float RATIO_CHANGE_SPEED = 0.5f;


	[SerializeField]
	protected ParticleSystem m_LavaHeat;
	[SerializeField]
	protected ParticleSystem m_Steam;

	[SerializeField]
	protected float m_WaterfallTime		= 1.2f;
	[SerializeField]
	protected float m_AfterEventWaitTime = 4.1f;

	[SerializeField]
	protected GameObject m_LavaAnimation = null;

	[SerializeField]
	protected AudioClip m_WaterHitsLava = null;

	Action	m_OnEventCompleted;
	float	m_Ratio;
	Renderer m_Renderer;

	void Awake () {
		m_Renderer = GetComponent<Renderer>();
		m_Renderer.material.SetFloat("_Ratio", 0);
	}

	public void TriggerOutro(Action onEventCompleted) {
		m_OnEventCompleted = onEventCompleted;
		// Started by name, so StopCoroutine with the same name can halt it.
		StartCoroutine("PlayOutro");
	}

	protected IEnumerator PlayOutro() {
		yield return StartCoroutine(WaitForWaterfall());
		yield return StartCoroutine(SteamAndFade());
		yield return StartCoroutine(WaitForTime());
	}

	protected IEnumerator WaitForWaterfall() {
		yield return new WaitForSeconds(m_WaterfallTime);
	}

	protected IEnumerator SteamAndFade() {
		m_LavaHeat.Stop();
		m_Steam.Play();
		AudioManager.Instance.PlaySFX(m_WaterHitsLava);

		// The ratio rises 0.5 per second, so the fade lasts about two seconds; the last value
		// written is the final one below 1.
		while(m_Ratio < 1) {
			m_Renderer.material.SetFloat("_Ratio", Mathf.Clamp01(m_Ratio));
			m_Ratio += RATIO_CHANGE_SPEED * Time.deltaTime;
			yield return null;
		}

		m_LavaAnimation.SetActive(false);
	}

	protected IEnumerator WaitForTime() {
		yield return new WaitForSeconds(m_AfterEventWaitTime);
		// Cleared after the call so the callback cannot run twice.
		m_OnEventCompleted();
		m_OnEventCompleted = null;
	}
}
