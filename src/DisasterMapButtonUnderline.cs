/*
 * Animates an underline through the "_Ratio" float on a child renderer's material. The value
 * starts at 1. PlayRevealAnim starts a reveal that Update lowers on each unpaused frame, and Hide
 * stops it and sets 1 back. Awake must cache the renderer before either call.
 */
using UnityEngine;

public class DisasterMapButtonUnderline : MonoBehaviour 
{
    #region Comps

    protected Renderer m_Renderer;

    #endregion

    #region Vars

    protected bool m_Revealing = false;

	[SerializeField]
	protected float m_RevealSpeed = 10f;
	protected float m_RevealRatio = 1f;

	#endregion

	#region Prop

	public float Ratio
	{ 
		get 
		{ 
			return m_RevealRatio; 
		} 
	}

	#endregion

	#region Unity

	protected virtual void Awake()
    {      
        // Cache comps.
        m_Renderer = GetComponentInChildren<Renderer>();        
		m_Renderer.material.SetFloat("_Ratio", m_RevealRatio);
    }

    protected virtual void Update()
	{
        if (PauseManager.Instance.IsPaused || !m_Revealing)
        {
            return;
        }

		if (m_RevealRatio > 0)
		{
			// At the default speed of 10 the ratio drops from 1 to 0 in about 0.1 seconds. The
			// last step can go below 0, so the shader gets a clamped value.
			m_RevealRatio -= m_RevealSpeed * Time.deltaTime;
            m_Renderer.material.SetFloat("_Ratio", Mathf.Clamp01(m_RevealRatio));
		}
    }

	#endregion

	#region Reveal funcs

	/// <summary>
	/// Starts the reveal animation for the button underlines.
	/// </summary>
	public void PlayRevealAnim()
	{
        m_Renderer.material.SetFloat("_Ratio", m_RevealRatio);
        m_Revealing = true;
	}

	/// <summary>
	/// Disables the underline animation
	/// </summary>
	public void Hide()
	{
        m_Revealing = false;
		m_RevealRatio = 1;
		m_Renderer.material.SetFloat("_Ratio", 1);
	}

	#endregion
}
