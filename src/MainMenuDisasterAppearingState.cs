/*
 * Reveals newly active disaster buttons one at a time. OnBegin starts a channel swap, and the
 * first reveal runs at the swap's midpoint. Without an active boss, the first unrevealed non-boss
 * disaster triggers the disaster machine once; when the machine finishes, map effects start, Cody
 * plays call-backup lines and reveals resume. Each reveal marks the mission revealed and starts a
 * 0.5 s timer that calls ShowNextDisasterButton again, so buttons appear in sequence. When none
 * remain, the state waits 1 s if anything was revealed (otherwise it continues at once), tells
 * each active button it is visible, and finishes.
 */
using UnityEngine;


public class MainMenuDisasterAppearingState : MainMenuState
{
	private const float TIME_BETWEEN_DISASTER_BUTTON_APPEARANCE = 0.5f;
	private const float STATE_DELAY_TIME 						= 1f;

	private Timer m_DisasterRevealTimer			= new Timer(TIME_BETWEEN_DISASTER_BUTTON_APPEARANCE, false);
	private Timer m_StateDelayTimer 			= new Timer(STATE_DELAY_TIME, false);

	[SerializeField]
	private DisasterMachine m_DisasterMachine	= null;

	/// <summary>
	/// True from the machine start until all disasters are shown, which stops the machine from
	/// replaying for each later button.
	/// </summary>
	private bool m_IsPlayingDisasterMachine 	= false;
	/// <summary>
	/// Decides whether OnAllDisastersShown waits out the final delay or finishes immediately.
	/// </summary>
	private bool m_DidRevealButton				= false;

	protected override void Awake()
	{
		base.Awake();

		// Both timers are wired once here and only advance through UpdateState.
		m_DisasterRevealTimer.IsHandlingPauseManager 	= true;
		m_DisasterRevealTimer.m_OnDone 					= ShowNextDisasterButton;

		m_StateDelayTimer.IsHandlingPauseManager		= true;
		m_StateDelayTimer.m_OnDone 						= OnDelayTimerDone;
	}

	public override void OnBegin()
	{
		base.OnBegin();
		
		// Replaces any earlier midpoint callback before swapping, so the swap's midpoint starts
		// the reveal chain.
		m_Context.ChannelSwapper.m_OnMiddleChannelSwap = OnMiddleChannelSwap;
		
		m_Context.ChannelSwapper.SwapChannels();
	}

	public override void UpdateState()
	{
		base.UpdateState();

		m_DisasterRevealTimer.Update();
		m_StateDelayTimer.Update();
	}

	private void OnMiddleChannelSwap()
	{
		AudioManager.Instance.PlaySFX("TRBGRH_Haz_ChannelSwitch");
		ShowNextDisasterButton();
	}

	private void ShowNextDisasterButton()
	{
		// no need to use the disaster machine to show morbot
		if( Singleton<MissionManager>.Instance.HasActiveBoss() )
		{
			// Boss path: the effect is activated and the button revealed right away, one per call,
			// without the machine.
			foreach( DisasterButton disaster in m_Context.DisastersButtons )
			{
				if( disaster.IsActiveDisaster && disaster.MissionData.DidReveal == false)
				{
					m_Context.MapAmbiance.ActivateEffect( disaster.DisasterType );
					RevealDisasterButton( disaster );
					return;
				}
			}
		}
		else
		{
			foreach( DisasterButton disaster in m_Context.DisastersButtons )
			{
				if( disaster.IsActiveDisaster && disaster.MissionData.DidReveal == false )
				{
					// Starts the machine and returns without revealing. OnDisasterMachineDone
					// calls back in, and with the flag now set, the same button is revealed on
					// that pass.
					if( !m_IsPlayingDisasterMachine && disaster.MissionData.IsBossFight == false)
					{
						m_IsPlayingDisasterMachine = true;
						m_DisasterMachine.Reveal( OnDisasterMachineDone );
						return;
					}
					else
					{
						RevealDisasterButton( disaster );
						return;	
					}
				}
			}
		}
		// Reached only when no active, unrevealed button remains.
		OnAllDisastersShown();
	}

	private void OnDisasterMachineDone()
	{		
		// Effects for every still-unrevealed disaster start together here, before their buttons
		// appear one by one.
		foreach( DisasterButton disaster in m_Context.DisastersButtons )
		{
			if( disaster.IsActiveDisaster && disaster.MissionData.DidReveal == false )
			{
				m_Context.MapAmbiance.ActivateEffect( disaster.DisasterType );
			} 
		}
		// If the player is not a paid user, play the longer Call Backup sequence
		PlayCallBackupSequence();
		
		ShowNextDisasterButton();
	}


	private void RevealDisasterButton( DisasterButton button )
	{
		m_DidRevealButton = true;
		button.BounceIn();
		// Marking DidReveal is what makes the next scan in ShowNextDisasterButton move past this
		// button.
		button.MissionData.DidReveal = true;
		m_DisasterRevealTimer.Start();
	}

	private void OnAllDisastersShown()
	{	
		m_IsPlayingDisasterMachine = false;
		if( m_DidRevealButton == true )
		{
			m_StateDelayTimer.Start();
		}
		else
		{
			OnDelayTimerDone();
		}
	}

	private void PlayCallBackupSequence()
	{
		// During FTUX, the single CALL_BACKUP_03 line plays even for non-paid users.
		if (Singleton<MissionManager>.Instance.IsInFTUX == false && ! RescueBots.Utilities.StoreUtilities.IsPaidUser())
		{	
			SingletonComponent<CodyController>.Instance.Play(new CodyController.sCodyVOData("CALL_BACKUP_04"), CodyController.eAnimationType.ShowingSomething);
			SingletonComponent<CodyController>.Instance.Play(new CodyController.sCodyVOData("CALL_BACKUP_05"), CodyController.eAnimationType.ShowingSomething);
			SingletonComponent<CodyController>.Instance.Play(new CodyController.sCodyVOData("CALL_BACKUP_06"), CodyController.eAnimationType.ShowingSomething);
		}
		else
		{
			SingletonComponent<CodyController>.Instance.Play(new CodyController.sCodyVOData("CALL_BACKUP_03"), CodyController.eAnimationType.ShowingSomething);			
		}
	}

	private void OnDelayTimerDone()
	{
		foreach( DisasterButton disaster in m_Context.DisastersButtons )
		{
			if( disaster.IsActiveDisaster )
			{
				disaster.OnButtonVisible();
			}
		}
		// Setting m_IsDone lets the state machine leave this state.
		m_IsDone = true;
	}
}
