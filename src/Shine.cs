/*
 * Slides a texture offset on the renderer's material from a start to an end value over a set time,
 * optionally after a delay, then resets the offset, optionally hides the renderer and runs a
 * completion callback. StartShine arms the delay or play state, and Update advances it on each
 * unpaused frame.
 */
using UnityEngine;

public class Shine : MonoBehaviour
{
    private const string SHADER_PROPERTY_MASK_TEXTURE = "_MaskTex";

	[SerializeField] protected Renderer m_Renderer;

    private System.Action m_OnShineDone;

	[SerializeField] private string m_TexturePropertyName;
	[SerializeField] private float m_Time;
	[SerializeField] private Vector2 m_StartOffset;
	[SerializeField] private Vector2 m_EndOffset;
	[SerializeField] private bool m_DisableOnInactive;

	private float m_CurrentTime;
	private float m_CurrentDelayTime;
	private float m_DelayTime;
	private bool m_IsUpdating;
	private bool m_IsDelaying;

	public bool IsPlaying
	{
		get { return m_IsDelaying || m_IsUpdating; }
	}

	private void Awake()
	{
		if (m_Renderer == null)
		{
			m_Renderer = GetComponent<Renderer>();
		}
	}

    private void OnDestroy() {
        m_OnShineDone = null;
    }

    private void Update() {
		// Hides the renderer while no play time has built up, such as before the first shine.
		if (m_DisableOnInactive && m_Renderer != null && m_Renderer.enabled && m_CurrentTime <= 0)
		{
			m_Renderer.enabled = false;
		}

        if (PauseManager.Instance.IsPaused || m_Renderer == null || m_Time <= 0)
		{
			return;
		}
		if (m_IsDelaying)
		{
			m_CurrentDelayTime += Time.deltaTime;
			if (m_CurrentDelayTime >= m_DelayTime)
			{
				// Carries the delay overshoot into play time, minus deltaTime because the play
				// block adds it again this frame: delay 1, accumulated 1.05, deltaTime 0.1 gives
				// -0.05, then 0.05.
				m_CurrentTime = m_CurrentDelayTime - m_DelayTime - Time.deltaTime;
				m_IsDelaying = false;
				m_IsUpdating = true;
			}
		}

		if (m_IsUpdating)
		{	
			m_Renderer.enabled = true;
			m_CurrentTime += Time.deltaTime;

			// Vector2.Lerp clamps the ratio to 0..1, so a last frame past m_Time lands on
			// m_EndOffset.
			m_Renderer.material.SetTextureOffset(m_TexturePropertyName, Vector2.Lerp(m_StartOffset, m_EndOffset, m_CurrentTime / m_Time));
			if (m_CurrentTime >= m_Time)
			{
				m_IsUpdating = false;
				m_Renderer.enabled = !m_DisableOnInactive;
				m_Renderer.material.SetTextureOffset(m_TexturePropertyName, m_StartOffset);

                if (m_OnShineDone != null) {
                    m_OnShineDone();
                }
			}
		}
	}

	public virtual void StartShine(float delay = 0, System.Action onShineDone = null)
	{
		// If the material lacks the property, nothing starts and onShineDone is never called.
		if (m_Renderer != null && m_Renderer.material.HasProperty(m_TexturePropertyName))
		{
            m_OnShineDone = onShineDone;

			m_Renderer.enabled = true;

			if (delay > 0)
			{
				m_CurrentDelayTime = 0;
				m_DelayTime = delay;
				m_IsDelaying = true;
			}
			else
			{
				m_CurrentTime = 0;
				m_IsUpdating = true;
			}
		}
	}

    public void SetMaskTexture(Texture texture) {
        if (m_Renderer != null && m_Renderer.material.HasProperty(SHADER_PROPERTY_MASK_TEXTURE)) {
            m_Renderer.material.SetTexture(SHADER_PROPERTY_MASK_TEXTURE, texture);
        }
    }
}
