/*
 * The play step of character selection: on begin it hides the characters and light spots, swaps
 * the transformer icon out for the play button, then enables the button and starts the pulse hint.
 * Pressing play starts the mission when the context reports the mission requirement met.
 * Otherwise, as on unequip, it disables the button, swaps the icon back in and marks the state
 * done, with EQUIP_STATE named as the next state. Each swap uses two BouncyScale components:
 * m_RotateOut scales the outgoing object, and its completion callback starts m_RotateIn on the
 * incoming one.
 */
using UnityEngine;
using System.Collections;

public class CharacterSelectionPlayState : CharacterSelectionState
{
	#region Constants
	protected const string PLAY_BUTTON_ANIMATION_NAME = "PlayButtonShockwave";
	#endregion

	#region Component References
	[SerializeField] private UIButton m_PlayButton = null;
	[SerializeField] private ParticleSystem m_PlayButtonParticles = null;
	[SerializeField] private Animation m_ShockwaveAnimation = null;
	#endregion

	#region In/Out Animation
	[Header("In/Out Animation")]
	[SerializeField] private GameObject m_TransformerIcon = null;

	[SerializeField] private BouncyScale m_RotateOut = null;
	[SerializeField] private BouncyScale m_RotateIn = null;
	#endregion

	#region Hint References
	[Header("Hint")]
	[SerializeField] private PulseHint m_PlayPulseHint = null;
	#endregion

	public override void AssignContext(Context context)
	{
		base.AssignContext(context);

		// The button stays hidden until OnBegin's swap brings it in; the fired handler is
		// subscribed here, once per context assignment.
		m_PlayButton.gameObject.SetActive(false);
		m_PlayButton.ButtonFiredResponse += OnPlayButtonFired;
	}

	public override void OnBegin()
	{
		base.OnBegin();
		// Both voice lines are queued on Cody; OnPlayButtonFired clears that queue when the
		// mission starts.
		SingletonComponent<CodyController>.Instance.Play(new CodyController.sCodyVOData("TEAM_COMPLETE"), CodyController.eAnimationType.Idle, false, true);
		SingletonComponent<CodyController>.Instance.Play(new CodyController.sCodyVOData("HINT_PRESS_PLAY"), CodyController.eAnimationType.Idle, false, true);

		m_CharacterSelectionContext.HideAllCharacters();
		m_CharacterSelectionContext.ToggleLightSpots(false);
		StartRotate(m_PlayButton.gameObject, m_TransformerIcon, ShowPlayButton);

		// Play SFX
		AudioManager.Instance.PlaySFX("TRBGRH_CSel_PlayRotates", false, 0F, 1F);
	}

	public override string GetNextStateId()
	{
		return eCharacterSelectionStateId.EQUIP_STATE;
	}

	public override void OnCharacterUnequipped()
	{
		base.OnCharacterUnequipped();

		if (m_PlayPulseHint != null)
		{
			m_PlayPulseHint.StopHint();
		}

		m_PlayButton.SetEnabled(false);
		StartRotate(m_TransformerIcon, m_PlayButton.gameObject, HidePlayButton);

		// Play SFX
		AudioManager.Instance.PlaySFX("TRBGRH_CSel_PlayRotates", false, 0F, 1F);
	}

	/// <summary>
	/// inObj is activated and handed to m_RotateIn with Initialize(true), but its bounce only
	/// starts from the onRotatedOut callback, so the outgoing object finishes before the incoming
	/// one moves.
	/// </summary>
	private void StartRotate(GameObject inObj, GameObject outOb, System.Action onRotatedOut)
	{
		inObj.SetActive(true);
		m_RotateIn.ItemToScale = inObj;
		m_RotateIn.Initialize(true);

		m_RotateOut.ItemToScale = outOb;
		m_RotateOut.StartBounce(onRotatedOut, null);
	}

	private void ShowPlayButton()
	{
		m_TransformerIcon.SetActive(false);
		// m_RotateIn already targets the play button, set by StartRotate in OnBegin.
		m_RotateIn.StartBounce(OnPlayButtonShown, null);
	}

	private void OnPlayButtonShown()
	{
		m_PlayButton.SetEnabled(true);

		if (m_PlayPulseHint != null)
		{
			m_PlayPulseHint.StartHint();
		}

		m_CharacterSelectionContext.ToggleLightSpots(true);
	}

	private void HidePlayButton()
	{
		m_PlayButton.gameObject.SetActive(false);
		// Here m_RotateIn targets the transformer icon, set by StartRotate in
		// OnCharacterUnequipped.
		m_RotateIn.StartBounce(OnPlayButtonHidden, null);
	}

	private void OnPlayButtonHidden()
	{
		// Marks this state finished once the icon is back.
		m_IsDone = true;
	}

	private void OnPlayButtonFired()
	{
		if(m_CharacterSelectionContext.IsMissionRequirementMet == true)
		{
			SingletonComponent<CodyController>.Instance.ClearQueue();
			
			// Play SFX
			AudioManager.Instance.PlaySFX("TRBGRH_UI_PlayButton", false, 0F, 1F);
			
			// Start a particle burst.
			if(m_PlayButtonParticles != null)
			{
				m_PlayButtonParticles.Play();
			}

			// Start the shockwave animation.
			if (m_ShockwaveAnimation != null)
			{
				m_ShockwaveAnimation.Play();

				// Fade out the shockwave animation.
				Hashtable fadeArgs = new Hashtable();
				fadeArgs.Add("alpha", 0f);
				// The fade lasts exactly as long as the shockwave clip, so both end together.
				fadeArgs.Add("time", m_ShockwaveAnimation[PLAY_BUTTON_ANIMATION_NAME].length);
				fadeArgs.Add("easetype", iTween.EaseType.easeInOutQuad);
				iTween.FadeTo(m_ShockwaveAnimation.gameObject, fadeArgs);
			}

			m_CharacterSelectionContext.StartMission();
		}
		else
		{
			// With the requirement unmet, the press is handled like an unequip, reversing the swap
			// and ending this state.
			OnCharacterUnequipped();
		}
	}
}
