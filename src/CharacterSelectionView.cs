/*
 * Character selection view. On load it initializes the context and starts looping music. It passes
 * its opening and closing sequences to the context, handing over the base implementations as
 * callbacks. It also creates the scene telemetry in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// View class for the character selection scene.
/// </summary>
public class CharacterSelectionView : View
{
	[SerializeField]
	protected AudioClip m_Music;
	[SerializeField]
	private CharacterSelectionContext m_Context;

	private RescueBots.CharacterSelectScene.CharacterSelectTelemetry m_TelemetryTracker;

	protected override void Awake()
	{
		base.Awake();
		m_TelemetryTracker = new RescueBots.CharacterSelectScene.CharacterSelectTelemetry(this);
	}

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		m_Context.Initialize();

		if (m_Music != null)
		{
			AudioManager.Instance.SetMusicAsLooping(true);
			AudioManager.Instance.PlayMusic(m_Music);
		}
	}

	protected override void StartOpeningSequence()
	{
		// The context receives the base sequence as a continuation and decides when to run it.
		m_Context.StartOpeningSequence(base.StartOpeningSequence);
	}

	protected override void StartClosingSequence()
	{
		m_Context.StartClosingSequence(base.StartClosingSequence);
	}

	protected override void OnViewClosed()
	{
		base.OnViewClosed();

		// Music keeps playing when the view closes to go to the store; closing for any other
		// ACTION stops it.
		if ((string)m_Parameters["ACTION"] != "GO_TO_STORE")
		{
			AudioManager.Instance.StopMusic();
		}
	}
}
