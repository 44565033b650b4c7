/*
 * Coordinates the helicopter lift minigame in one of two modes. When a humans controller is
 * assigned, it spawns humans, tracks rescues on the progression bar, and plays alternating voice
 * lines. Otherwise it initializes morbots and sizes the bar by their count. Touch input is
 * forwarded to the helicopter. Hints use a GPS arrow toward a human in need or the drop zone. A
 * pause-aware timer repeats random help calls until nobody is left to rescue.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LiftController : MinigameController
{
	/// <summary>
	/// Appended to the current mission info to form the configuration key for how many humans to
	/// spawn.
	/// </summary>
	protected const string 	        HUMAN_COUNT_KEY_SUFFIX 			= "_NB_HUMANS_TO_RESCUE";
	/// <summary>
	/// Seconds between the repeated civilian help calls.
	/// </summary>
	protected const float 	        CIVILIANS_HINT_TIME 		    = 12f;

	[SerializeField]
	protected HelicopterContext     m_HelicopterContext;
	[SerializeField]
	protected HumansController 	    m_HumanController;
	[SerializeField]
	protected ProgressionBar 	    m_ProgressionBar;
	[SerializeField]
	protected DropZone 				m_DropZone;
	[SerializeField]
	protected MiniGameCameraHandler m_MiniGameCameraHandler;
	[SerializeField]
	protected GPSArrow 				m_GPSArrow;
	[SerializeField]
	protected List<MorbotsLiftContext>  m_Morbots = new List<MorbotsLiftContext> ();
	[SerializeField]
	protected List<GlowHint> 			m_HelipadHints = new List<GlowHint> ();

	protected bool 				m_BoolToAlternateVO = true;
	protected Timer 			m_CiviliansVOTimer = new Timer (CIVILIANS_HINT_TIME);

	public HelicopterContext HelicopterContext
    {
        get {return m_HelicopterContext; }
    }

	public List<HumanContext> Humans
    {
        get { 
			if (m_HumanController != null) {
				return m_HumanController.Humans;
			}
			return null;
		}
    }

	public List<MorbotsLiftContext> Morbots
    {
        get { return m_Morbots; }
    }

	public DropZone DropZone
    {
        get { return m_DropZone; }
    }

	protected virtual void Update ()
	{
		m_CiviliansVOTimer.Update ();
	}

	/// <summary>
	/// The mode depends on whether a humans controller is assigned. Only the human mode starts the
	/// repeating help-call timer.
	/// </summary>
	public override void Initialize ()
	{
		base.Initialize ();
		CameraManager.Instance.MainCamera.enabled = false;

		if (m_HumanController != null) {
			InitializeHumans ();

			m_CiviliansVOTimer.IsHandlingPauseManager 	= true;
			m_CiviliansVOTimer.m_OnDone 				= OnCiviliansVOTimerDone;
			m_CiviliansVOTimer.Start ();
		} else {
			InitializeMorbots ();
		}
	}

	protected virtual void InitializeHumans ()
	{
		m_HumanController.Init (OnInitCompleted);
	}

	/// <summary>
	/// Callback passed to the humans controller's Init, so spawning waits until that initialization
	/// reports completion.
	/// </summary>
	protected virtual void OnInitCompleted ()
	{
		// The human count per mission comes from configuration, the whole pool by default.
		string missionCountKey = Singleton<MissionManager>.Instance.CurrentMissionInfo + HUMAN_COUNT_KEY_SUFFIX;
		
		m_HumanController.Spawn(eHumanStateId.NEED_HELP_STATE, ConfigurationManager.Instance.GetIntValue (missionCountKey, m_HumanController.HumansCount));
		
		// The bar is sized by HumansCount, the same value used as the configuration default.
		m_ProgressionBar.Init (m_HumanController.HumansCount);
		
		base.Initialize ();
	}

	protected virtual void InitializeMorbots ()
	{
		foreach (MorbotsLiftContext morbot in m_Morbots) {
			morbot.Init ();
		}

		m_ProgressionBar.Init (m_Morbots.Count);

		base.Initialize ();
	}

	public virtual void OnHumanLifted ()
	{
		foreach (GlowHint hint in m_HelipadHints) {
			hint.StartHint ();
		}
		
		// A bar count of 0, 3 or 6 plays the Cody line. A count of 2, 4 or 8 plays the hooked
		// human's rescued line instead, but only when a human is on the hook.
		if (m_ProgressionBar.CurrentObjectifCount % 3 == 0) {
			CodyController.Instance.Play ("TUTO_BL_LIFT_05", CodyController.eAnimationType.Idle, true, true);
		} else if (m_HelicopterContext.HookContainsHuman && m_ProgressionBar.CurrentObjectifCount % 2 == 0) {
			m_HelicopterContext.Human.PlayLiftLadderRescuedVo ();
        }
	}

	public virtual void OnHumanDropped ()
	{
		m_ProgressionBar.AddSuccess ();
		// Once everyone is rescued, the minigame state is marked done and the hint, help-call
		// timer and arrow stop.
		if (m_HumanController.AreAllHumanRescued ()) {
			m_MinigameContext.CurrentState.IsDone = true;
			m_HelicopterContext.StopHint ();
			m_CiviliansVOTimer.Stop ();
			CodyController.Instance.Play (CodyVOs.m_CongratulationVOs.ToArray (), 
				CodyController.eAnimationType.Idle, true, true);
			StopGPSArrow ();
		} else {
			// Drops before the last one alternate between the tutorial VO and a Cody
			// congratulation. The tutorial VO comes first because the flag starts true.
			if (m_BoolToAlternateVO) {
				m_BoolToAlternateVO = false;
				VOController.Instance.PlayVO (new VOController.sVOInfo ("TUTO_BL_LIFT_06"));
			} else {
				m_BoolToAlternateVO = true;
				CodyController.Instance.Play (CodyVOs.m_CongratulationVOs.ToArray (), 
					CodyController.eAnimationType.Idle, true, true);
			}
		}

		foreach (GlowHint hint in m_HelipadHints) {
			hint.StopHint ();
		}
	}

	public virtual void OnMorbotLifted ()
	{

	}

	public virtual void OnMorbotDropped ()
	{
		m_ProgressionBar.AddSuccess ();
		if (AreAllMorbotsDropped ()) {
			m_MinigameContext.CurrentState.IsDone = true;
			m_HelicopterContext.StopHint ();
		}
		CodyController.Instance.Play (CodyVOs.m_CongratulationVOs.ToArray (), 
			CodyController.eAnimationType.Idle, true, true);
	}
	
	public virtual void ShowGPSArrow ()
	{
		StopGPSArrow ();
		m_GPSArrow.StartArrow (m_DropZone.gameObject);
	}

	public virtual void StopGPSArrow ()
	{
		m_GPSArrow.StopArrow ();
	}

	public virtual void UpdateGPSArrow ()
	{
		m_GPSArrow.UpdateScreenCenterPosition ();
	}

	/// <summary>
	/// Points the arrow at the first on-screen human in NEED_HELP_STATE. If none of those is on
	/// screen, it points at the last such human found, or at the first human in the list when
	/// nobody needs help. The arrow is started only if it is inactive after the stop call.
	/// </summary>
	public virtual void ShowHint ()
	{
		StopGPSArrow ();
		if (m_HumanController == null)
			return;
		HumanContext needHelpHuman = m_HumanController.Humans [0];
		if (!m_GPSArrow.IsActive) {
			foreach (HumanContext human in m_HumanController.Humans) {
				if (human.CurrentState.StateId == eHumanStateId.NEED_HELP_STATE) {
					if (IsOnScreen (human.transform)) {
						m_GPSArrow.StartArrow (human.gameObject);
						human.PlayStuckWithFireVO ();
						return;
					}
					needHelpHuman = human;
				}
			}
			m_GPSArrow.StartArrow (needHelpHuman.gameObject);
			needHelpHuman.PlayStuckWithFireVO ();
		}
	}

	public override void OnIntroCompleted ()
	{
		// float.MaxValue is passed so the camera keeps following the helicopter.
		m_MiniGameCameraHandler.Follow (m_HelicopterContext.gameObject, float.MaxValue);
		ShowHint ();
	}

	public override void OnMinigameEnded ()
	{
		base.OnMinigameEnded ();
		AudioManager.Instance.StopLoopingSFX ("TRBGRH_BL_Helicopter_LOOP", false);
	}

	protected virtual bool AreAllMorbotsDropped ()
	{
		foreach (MorbotsLiftContext morbot in m_Morbots) {
			if (morbot.CurrentState.StateId != eMorbotsLiftStateId.DROPPED_STATE) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Reschedules itself only while an unrescued spawned human remains, so help calls end once
	/// nobody is left. If another VO is playing, the call is skipped for that round rather than
	/// delayed.
	/// </summary>
	protected virtual void OnCiviliansVOTimerDone ()
	{
		List<HumanContext> needsHelpHumans = m_HumanController.GetAllUnRescuedSpawedHuman (false);
		if (needsHelpHumans.Count > 0) {
			int rand = Random.Range (0, needsHelpHumans.Count);
			if (!VOController.Instance.IsVOPlaying) {
				needsHelpHumans [rand].PlayHelpVO ();
			}

			m_CiviliansVOTimer.Start ();
		}
	}

	/// <summary>
	/// A point counts as on screen when its viewport x is between 0 and 1 and its y is between 0
	/// and 0.8. The top fifth of the view therefore counts as off screen; for example, viewport
	/// (0.5, 0.9) returns false.
	/// </summary>
	protected virtual bool IsOnScreen (Transform human)
	{
		Vector2 viewport_pt = MiniGameCameraHandler.MainCamera.WorldToViewportPoint (human.position);

		if ((viewport_pt.y <= 0.8f) && (viewport_pt.y >= 0f) && (viewport_pt.x <= 1f) && (viewport_pt.x >= 0f))
			return true;
		else
			return false;
	}

	public override bool OnTouchBegan (TouchEvent evt)
	{
		if (m_HelicopterContext != null) {
			m_HelicopterContext.OnTouchBegan (evt);
		}
		return true;
	}
	
	public override void OnTouchMoved (TouchEvent evt)
	{
		if (m_HelicopterContext != null) {
			m_HelicopterContext.OnTouchMoved (evt);
		}
	}
	
	public override void OnTouchEnded (TouchEvent evt)
	{
		if (m_HelicopterContext != null) {
			m_HelicopterContext.OnTouchEnded (evt);
		}
	}

	public override void PlayIntro ()
	{
		base.PlayIntro ();
		m_HelicopterContext.Init ();
	}

	public override void PlayOutro ()
    {
        base.PlayOutro ();
        m_HelicopterContext.SetCurrentState (eHelicopterStateId.OUTRO_STATE);
    }
}
