/*
 * Shows the context's panels and plays Cody's welcome, finishing only once both have completed.
 * ShowPanels counts every panel and listens for its show animation; when the count returns to zero
 * the panels are done. The welcome voice is hooked to the last panel's animation completion, runs
 * immediately when there are no panels, and is skipped during payoff. In FTUX, the welcome line is
 * chosen from a saved first-load flag, which is then cleared; with VO enabled, the intro timer
 * waits for the clip's length before marking the voices done. TryEndIntro finishes the state once
 * both flags hold.
 */
using UnityEngine;


public class MainMenuIntroState : MainMenuState
{
	protected const float DELAY_SHOW_PANEL = 1f;

	/// <summary>
	/// Pending show animations: incremented per panel in ShowPanels and decremented per show
	/// completion.
	/// </summary>
	protected int m_PanelsToShow = 0;
	protected bool m_IsAllPanelShown = false;
	protected bool m_VosDone = false;

	protected Timer m_IntroTimer = new Timer(DELAY_SHOW_PANEL, false);

	public override void UpdateState()
	{
		base.UpdateState();
		m_IntroTimer.Update();
	}

	public override void OnBegin()
	{
		base.OnBegin();

		if (Singleton<MissionManager>.Instance.IsInPayoff)
		{
			m_VosDone = true;
		}
		else if( m_Context.Panels.Count == 0 )
		{
			CodyVOPlayer( false );
		}
		else
		{
			// The last panel's completion triggers the voice; OnEnd removes this handler.
			m_Context.Panels[ m_Context.Panels.Count - 1 ].PanelAnimationComplete += CodyVOPlayer;
		}

		ShowPanels();
	}

	public override void OnEnd()
	{
		base.OnEnd();

		m_IntroTimer.Stop();
		// Clearing the callback keeps a late timer tick from marking voices done after the state
		// ended.
		m_IntroTimer.m_OnDone = null;

		if( m_Context.Panels.Count > 0 )
		{
			m_Context.Panels[ m_Context.Panels.Count - 1 ].PanelAnimationComplete -= CodyVOPlayer;
		}
	}

	protected virtual void ShowPanels()
	{
		if( m_Context.Panels.Count == 0 )
		{
			OnAllPanelsShown();
			return;
		}

		foreach( UIPanel panel in m_Context.Panels )
		{
			m_PanelsToShow ++;
			// Removing before adding keeps exactly one subscription per panel.
			panel.PanelAnimationComplete -= OnPanelAnimationComplete;
			panel.PanelAnimationComplete += OnPanelAnimationComplete;

			panel.Show();
		}

		AudioManager.Instance.PlaySFX("TRBGRH_Haz_PanelsIn");
	}

	private void CodyVOPlayer( bool isHidden )
	{
		// Hide completions are ignored; only the show animation matters.
		if (isHidden)
		{
			return;
		}

		if( Singleton<MissionManager>.Instance.IsInFTUX )
		{
			// The load defaults to true, so a missing entry counts as a first load. It is saved
			// false below, so later FTUX visits use the welcome-back line.
			bool isFirstLoad = SaveManager.Instance.Load( "SAVE_MANAGER_GAME_FIRST_LOAD", true );
			string welcomeVO = isFirstLoad ? "CODY_WELCOME" : "CODY_WELCOME_BACK";

			if (AudioManager.Instance.IsVOEnabled)
			{
				AudioClip welcomeClip = AudioManager.Instance.GetVOAudioClip( welcomeVO );
			
				bool hasDisasterButtonAppeared = false;
				foreach( DisasterButton disasterButton in m_Context.DisastersButtons )
				{
					if( disasterButton.IsActiveDisaster )
					{
						hasDisasterButtonAppeared = true;
					}
				}

				// The immediate path is taken only when an active button exists and IsInFTUX now
				// reads false; otherwise completion waits for the welcome clip's length.
				if (!hasDisasterButtonAppeared || Singleton<MissionManager>.Instance.IsInFTUX)
				{
					m_IntroTimer.m_OnDone = OnVOsDone;
					m_IntroTimer.Start( welcomeClip.length );
				}
				else
				{
					OnVOsDone();
				}
			}
			else
			{
				OnVOsDone();
			}

			var welcomeCodyVO = new CodyController.sCodyVOData( welcomeVO );

			SaveManager.Instance.Save( "SAVE_MANAGER_GAME_FIRST_LOAD", false );

			SingletonComponent<CodyController>.Instance.Play(welcomeCodyVO, CodyController.eAnimationType.Idle, false, false);
		}
		else
		{
			OnVOsDone();
		}
	}

	private void OnVOsDone()
	{
		m_VosDone = true;
		TryEndIntro();
	}

	private void OnPanelAnimationComplete( bool isHidden )
	{
		if( isHidden == false )
		{
			m_PanelsToShow --;

			// Example: with three panels the counter goes 3, 2, 1, 0, and the third show
			// completion ends the panel phase.
			if( m_PanelsToShow == 0 )
			{
				OnAllPanelsShown();
			}
		}
	}

	private void OnAllPanelsShown()
	{
		foreach( UIPanel panel in m_Context.Panels )
		{
			panel.PanelAnimationComplete -= OnPanelAnimationComplete;
		}
		m_IsAllPanelShown = true;
		
		TryEndIntro();
	}

	private void TryEndIntro()
	{
		if( m_IsAllPanelShown && m_VosDone )
		{
			m_IsDone = true;
		}
	}
}
