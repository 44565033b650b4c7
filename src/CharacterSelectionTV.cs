/*
 * Reveals the TV's colored image left to right by sweeping the clip shader's _PositionTop from the
 * left marker's x to the right marker's x over REVEAL_TIME seconds. Start swaps in the shader,
 * sets both bounds to the left edge so nothing shows, and hooks up the timer; Init begins the
 * sweep.
 */
using UnityEngine;

/// <summary>
/// Handles displaying the character images in the TV found in the cockpit of the
/// character selection scene.
/// </summary>
public class CharacterSelectionTV : MonoBehaviour
{
	#region Private members

	private const string CLIP_SHADER = "TelraTia/Clip Width";
	private const float REVEAL_TIME = 1;

	[SerializeField]
	private Renderer m_ColoredBackground;
	[SerializeField]
	private Transform m_LeftColoredImagePosition;
	[SerializeField]
	private Transform m_RightColoredImagePosition;

	private Timer m_Timer = new Timer(REVEAL_TIME, false);

	#endregion

	private void Start()
	{
		SetColoredBackgroundShader();

		m_Timer.IsHandlingPauseManager = true;
		m_Timer.m_OnUpdate = OnReveal;
		m_Timer.m_OnDone = OnTimerDone;
	}

	private void Update()
	{
		m_Timer.Update();
	}

	#region Public methods

	public void Init()
	{
		m_Timer.Start();
	}

	#endregion

	#region Private methods

	private void SetColoredBackgroundShader()
	{
		m_ColoredBackground.material.shader = Shader.Find(CLIP_SHADER);
		m_ColoredBackground.material.SetFloat("_PositionBottom",
													m_LeftColoredImagePosition.position.x);
		m_ColoredBackground.material.SetFloat("_PositionTop",
													m_LeftColoredImagePosition.position.x);
	}

	private void OnReveal()
	{
		// Linear interpolation. Example: with the left marker at x -2, the right at 4 and Ratio
		// 0.5, this gives -2 + 0.5 × 6 = 1.
		m_ColoredBackground.material.SetFloat("_PositionTop",
													m_LeftColoredImagePosition.position.x + 
													m_Timer.Ratio * 
													(m_RightColoredImagePosition.position.x - 
														m_LeftColoredImagePosition.position.x));
	}

	private void OnTimerDone()
	{
		// Snaps to the exact right edge, so the final value does not depend on the last ratio an
		// update saw.
		m_ColoredBackground.material.SetFloat("_PositionTop", 
													m_RightColoredImagePosition.position.x);
	}

	#endregion
}
