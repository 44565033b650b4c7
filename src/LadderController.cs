/*
 * Runs a ladder rescue minigame. Touches go to the ladder context's current state and pan the
 * camera between vertical bounds. Each frame, a human mounted on the bottom ladder division slides
 * toward that division's bottom and is counted as rescued once it is within one unit. A rescue
 * updates the progression bar, spawns the next human and points the GPS arrow at a human who needs
 * help. After enough rescues it can start a timer that marks a row invalid. A repeating inactivity
 * timer plays hint voice lines, and a first-time hint fakes a push-and-drag by feeding the hint's
 * position into the ladder context. Initialize must run before any touch or hint, because it
 * fetches the camera and wires the timer callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RescueBots.Heatwave;
using PaperPlaneTools;

/// <summary>
/// All states related to a ladders minigame
/// </summary>
public class LadderController : MinigameController
{
    #region Members

    /// <summary>
    /// PlayAmbSFX uses these clips only when there are exactly three, passed in index order.
    /// </summary>
    [SerializeField] protected List<AudioClip> m_AMB_sfx = new List<AudioClip> ();

    [SerializeField] protected HeatwaveLadderContext m_HeatwaveLadderContext = null;
    [SerializeField] protected HumansController m_HumanController = null;
    [SerializeField] protected ProgressionBar m_ProgressionBar = null;
    [SerializeField] protected Transform m_SafeSpot = null;
    [SerializeField] protected GPSArrow m_GPSArrow = null;
    [SerializeField] protected Animation m_FTUXHint = null;
    [SerializeField] protected Transform m_FTUXStartAnchor = null;
    [SerializeField] protected Transform m_FTUXEndAnchor = null;
    [SerializeField] protected Transform m_Top = null;
    [SerializeField] protected Transform m_Bottom = null;
    /// <summary>
    /// Initialize divides the human count by this value, so it must not be zero. It also limits
    /// events to m_NbOfRow - 1 and is the denominator of the camera filter ratio.
    /// </summary>
    [SerializeField] protected int m_NbOfRow = 4;
    /// <summary>
    /// When false, rescues never start the event progression timer, so no row is ever invalidated.
    /// </summary>
    [SerializeField] protected bool m_EventIsAvalable = false;

    /// <summary>
    /// Enables the camera colour update on each progression event.
    /// </summary>
    [SerializeField] protected bool m_UpdateCameraFilter = false;
    

    /// <summary>
    /// Local position given to a mounted human under the top division's Top transform; only z is
    /// offset.
    /// </summary>
    protected static readonly Vector3 HUMAN_Z_ORDER = new Vector3(0.0f, 0.0f, -0.1f);
    protected static readonly Vector3 HUMAN_ROTATION = new Vector3(0.0f, 0.0f, -90.0f);

    /// <summary>
    /// Camera Y limits set by InitCamera so the orthographic view never goes past m_Top or
    /// m_Bottom.
    /// </summary>
    protected float m_CameraMaxY = default(float);
    protected float m_CameraMinY = default(float);
    private Camera m_Camera = default (Camera);

    /// <summary>
    /// Initialize makes this timer restart itself when done and then play a hint voice line, so it
    /// repeats every 10 seconds until a touch or a mount stops it.
    /// </summary>
    protected Timer m_InactivityTimer = new Timer(INACTIVITY_TIME, false);
    /// <summary>
    /// Its done callback is StartProgressionEven, so an event fires 5 seconds after a qualifying
    /// rescue.
    /// </summary>
    protected Timer m_EventProgressionTimer = new Timer(EVENT_PROGRESSION_TIME, false);
    /// <summary>
    /// Each start gives it a duration taken from an animation clip length. Its callback switches
    /// between FTUXHintMove and StopFTUXHint.
    /// </summary>
    protected Timer m_FTUXAnimationTimer = new Timer(0.0f, false);
    /// <summary>
    /// Runs 3 seconds before the first rescue; StartFTUXHinitTimer uses FTUX_HINT_TIME for later
    /// starts.
    /// </summary>
    protected Timer m_FTUXHintTimer = new Timer(FTUX_HINT_FIRST_TIME, false);
    /// <summary>
    /// Works with m_SpreadingVoReady as a 10-second cooldown on the fire-spreading voice line.
    /// </summary>
    protected Timer m_DelayForFireSpreading = new Timer(10.0f, false);
    protected bool m_SpreadingVoReady = true;

    /// <summary>
    /// Appended to the current mission info to form a configuration key.
    /// </summary>
    protected const string NB_STARTING_HUMAN_KEY = "_STARTING_NB_HUMANS_TO_RESCUE";
    protected const float CAMERA_SPEED = 500.0f;
    protected const float HUMAN_DESCEND_THRESHOLD = 1.0f;
    protected const float LADDER_HUMAN_DESCEND_SPEED = 500.0f;
    /// <summary>
    /// The camera follows a touch only below 25% or at or above 65% of the viewport height; touches
    /// in the middle band leave it still.
    /// </summary>
    protected const float VIEW_PORT_QUATER_DOWN 	= 0.25f;
    protected const float VIEW_PORT_QUATER_UP 	= 0.65f;
    protected const float INACTIVITY_TIME = 10.0f;
    protected const int NB_HELP_BEFORE_VO = 5;
    protected const float EVENT_PROGRESSION_TIME = 5.0f;
    /// <summary>
    /// InitSpawn uses this as an index into SpawnAnchors; OnHumanRescued passes it as the second
    /// Spawn argument.
    /// </summary>
    protected const int FIRST_SPAWN_INDEX = 1;
    protected const string FTUX_ITWEEN_NAME = "FTUX_ITWEEN_NAME";
    protected const float FTUX_HINT_FIRST_TIME = 3.0f;
    protected const float FTUX_HINT_TIME = 10.0f;
    

    protected int m_HintCount = default(int);
    /// <summary>
    /// Number of rescues between progression events, computed in Initialize.
    /// </summary>
    protected int m_NbRescuedBeforeEvent = default(int);

    /// <summary>
    /// True between touch began and touch ended. It blocks the FTUX hint timer and stops
    /// StopFTUXHint from cancelling the camera follow.
    /// </summary>
    protected bool m_IsScreenTouch = false;

    public HumansController HumanController
    {
        get {  return m_HumanController; }
    }

    public GPSArrow Hint 
    {
        get { return m_GPSArrow; }
    }

    public HeatwaveLadderContext Heatwave
    {
        get { return m_HeatwaveLadderContext; }
    }

    public ProgressionBar ProgressionBar
    {
        get { return m_ProgressionBar; }
    }

    /// <summary>
    /// Counts the events fired so far and is also the index of the next row to invalidate.
    /// </summary>
    protected int m_EventCount = 0;

    #endregion

    #region Methods

    /// <summary>
    /// Moves the mounted human first, then ticks every timer; timers only advance while this
    /// component updates.
    /// </summary>
    protected virtual void Update()
    {
        UpdateLadderHumanContexts();
        m_InactivityTimer.Update();
        m_EventProgressionTimer.Update();
        m_FTUXAnimationTimer.Update();
        m_FTUXHintTimer.Update();
        m_DelayForFireSpreading.Update();
    }
    #region PlayModeState Methods

    public override void Initialize()
    {
        base.Initialize();
        InitCamera();
        m_HeatwaveLadderContext.Init();
        m_HumanController.Init();

        // Uses integer division clamped to at least 1. For example, 12 humans over 4 rows gives an
        // event every 3 rescues, while 2 humans over 4 rows gives 0, clamped to 1, so an event
        // after every rescue.
        m_NbRescuedBeforeEvent = Mathf.Clamp(m_HumanController.HumansCount / m_NbOfRow, 1, m_HumanController.HumansCount);
        m_ProgressionBar.Init (m_HumanController.HumansCount);

        // Restart is subscribed before the voice line, which makes the inactivity hint repeat.
        m_InactivityTimer.m_OnDone += m_InactivityTimer.Start;
        m_InactivityTimer.m_OnDone += PlayHintVO;
        m_EventProgressionTimer.m_OnDone += StartProgressionEven;
        m_FTUXAnimationTimer.IsHandlingPauseManager = true;
    }

    /// <summary>
    /// Spawns the starting humans, starts the inactivity countdown and begins the ambient loop.
    /// </summary>
    public override void PlayIntro()
    {
        base.PlayIntro();
        InitSpawn();
        m_InactivityTimer.Start();
        PlayAmbSFX ();
    }

    public override void OnIntroCompleted()
    {
        base.OnIntroCompleted();
        ShowHint();
    }

    public override bool OnTouchBegan(TouchEvent evt)
    {
		// The camera is not panned while the ladder is retracting. The cast below assumes the
		// current state is a HeatwaveLadderState.
		if (m_HeatwaveLadderContext.CurrentState.StateId != eHeatwaveLadderStateId.RETRACTING_STATE.ToString())
        {
			MoveCamera(evt);
		}
		((HeatwaveLadderState)m_HeatwaveLadderContext.CurrentState).OnTouchBegan (evt);
        m_InactivityTimer.Stop();
        // This is set before StopFTUXHint, so that call keeps the camera follow and does not force
        // the moving state to done.
        m_IsScreenTouch = true;
        StopFTUXHint();

        return base.OnTouchBegan(evt);
    }

    public override void OnTouchMoved(TouchEvent evt)
    {
        base.OnTouchMoved(evt);

		// Same camera rule as OnTouchBegan, without touching the timers.
		if (m_HeatwaveLadderContext.CurrentState.StateId != eHeatwaveLadderStateId.RETRACTING_STATE.ToString())
        {
			MoveCamera(evt);
		}
		((HeatwaveLadderState)m_HeatwaveLadderContext.CurrentState).OnTouchMoved (evt);
    }

    public override void OnTouchEnded(TouchEvent evt)
    {
        base.OnTouchEnded(evt);
		((HeatwaveLadderState)m_HeatwaveLadderContext.CurrentState).OnTouchEnded (evt);
        // Lifting the finger restarts the 10-second inactivity countdown.
        m_InactivityTimer.Start();
        m_IsScreenTouch = false;
    }
    #endregion

    /// <summary>
    /// Parents the human to the top division's Top with a fixed offset and rotation, then hides the
    /// arrow and stops inactivity hints. The rescue line plays only when the count of completed
    /// rescues is even (0, 2, 4 and so on).
    /// </summary>
    public virtual void OnMountedCompleted(HumanContext mountedHuman)
    {
        m_HeatwaveLadderContext.TopLadderDivision.MountedHuman = mountedHuman;
		mountedHuman.transform.parent = m_HeatwaveLadderContext.TopLadderDivision.Top;
		mountedHuman.transform.localPosition = HUMAN_Z_ORDER;
		mountedHuman.transform.localEulerAngles = HUMAN_ROTATION;
        m_GPSArrow.StopArrow();
        m_InactivityTimer.Stop();

        if (m_ProgressionBar.CurrentObjectifCount % 2 == 0)
        {
            mountedHuman.PlayLiftLadderRescuedVo();
        }
    }

	public virtual void SetCameraOnHuman(HumanContext MountedHuman)
    {
		MiniGameCameraHandler.Instance.Follow(MountedHuman.gameObject);
	}

    public override void OnMinigameEnded()
    {
        base.OnMinigameEnded();
        StopFTUXHint();
    }

    public virtual void StartFTUXHinitTimer()
    {
        // Does nothing without a hint object or while a finger is on screen.
        if (m_FTUXHint == null || m_IsScreenTouch)
        {
            return;
        }

        m_FTUXHintTimer.m_OnDone = StartFTUXHint;

        // Uses the short 3-second first delay only before any rescue; after that it waits 10
        // seconds.
        if (m_ProgressionBar.CurrentObjectifCount >= 1)
        {
            m_FTUXHintTimer.Start(FTUX_HINT_TIME);
        }
        else
        {
            m_FTUXHintTimer.Start();
        }
    }

    /// <summary>
    /// Shows the hint hand at the start anchor and plays "push". After the clip's length,
    /// FTUXHintMove drags it. The camera jumps toward the hand at speed 2500 instead of the usual
    /// 500.
    /// </summary>
    public virtual void StartFTUXHint()
    {
        if (m_FTUXHint == null)
        {
            return;
        }

        m_FTUXHintTimer.Stop();
        m_FTUXHint.transform.position = m_FTUXStartAnchor.position;
        m_FTUXHint.gameObject.SetActive(true);
        m_FTUXHint.Play("push");
        m_FTUXAnimationTimer.m_OnDone = FTUXHintMove;
        m_FTUXAnimationTimer.Start(m_FTUXHint["push"].length);
        MoveCamera(m_FTUXHint.transform.position, 2500f);
    }

    #endregion

    #region MonoBehaviour Methods

    /// <summary>
    /// Hides the hint and stops its tween and both timers, so no pending hint callback fires later.
    /// </summary>
    protected virtual void StopFTUXHint()
    {
        if (m_FTUXHint == null)
        {
            return;
        }

        m_FTUXHint.gameObject.SetActive(false);
        iTween.StopByName(FTUX_ITWEEN_NAME);

        // Without a finger on screen, it releases the camera and marks the moving state done,
        // ending the fake drag.
        if (!m_IsScreenTouch)
        {
            MiniGameCameraHandler.Instance.CancelFollow();
            m_HeatwaveLadderContext.GetState (eHeatwaveLadderStateId.MOVING_STATE.ToString()).IsDone = true;
        }

        m_FTUXAnimationTimer.Stop();
        m_FTUXHintTimer.Stop();
    }

    #endregion

    /// <summary>
    /// For example, with bottom y = 0, top y = 30 and orthographicSize = 5, the camera centre stays
    /// between 5 and 25. Requires an orthographic main camera.
    /// </summary>
    protected virtual void InitCamera()
    {
        m_Camera = MiniGameCameraHandler.MainCamera;
        m_CameraMinY = m_Bottom.position.y + m_Camera.orthographicSize;
        m_CameraMaxY = m_Top.position.y - m_Camera.orthographicSize;
    }

    /// <summary>
    /// The target Y is the ladder context's touched world position, clamped to the camera limits; X
    /// and Z are kept. The camera moves only when the touch is outside the middle viewport band.
    /// </summary>
    protected virtual void MoveCamera(TouchEvent evt)
    {
        Vector3 viewPortPosition = m_Camera.ScreenToViewportPoint(evt.position);
        Vector3 destination =
            new Vector3 (m_Camera.transform.position.x,
                    Mathf.Clamp (m_HeatwaveLadderContext.TouchedWorldPosition.y,
                        m_CameraMinY,
                        m_CameraMaxY),
                    m_Camera.transform.position.z);

        if (viewPortPosition.y < VIEW_PORT_QUATER_DOWN || viewPortPosition.y >= VIEW_PORT_QUATER_UP)
        {
            MiniGameCameraHandler.Instance.MoveTo(destination, CAMERA_SPEED);
        }
    }

    /// <summary>
    /// Same as the touch overload, but it tests a world position's viewport Y and accepts a speed.
    /// </summary>
    protected virtual void MoveCamera(Vector3 position, float speed = CAMERA_SPEED)
    {
        var viewPortPosition = m_Camera.WorldToViewportPoint(position);
        var destination = new Vector3 (m_Camera.transform.position.x,
                                    Mathf.Clamp (position.y, 
                                        m_CameraMinY, 
                                        m_CameraMaxY), 
                                    m_Camera.transform.position.z);

        if (viewPortPosition.y < VIEW_PORT_QUATER_DOWN || viewPortPosition.y >= VIEW_PORT_QUATER_UP)
        {
            MiniGameCameraHandler.Instance.MoveTo(destination, speed);
        }
    }

    protected virtual void InitSpawn()
    {
        // Spawns one human at anchor 1, then asks Spawn for the configured count minus one
        // (default 3, so 2).
        m_HumanController.Spawn(m_HumanController.SpawnAnchors [FIRST_SPAWN_INDEX], eHumanStateId.NEED_HELP_STATE);
        string humansToRescueKey = Singleton<MissionManager>.Instance.CurrentMissionInfo + NB_STARTING_HUMAN_KEY;
		m_HumanController.Spawn(eHumanStateId.NEED_HELP_STATE, ConfigurationManager.Instance.GetIntValue(humansToRescueKey, 3) - 1);
    }

    protected virtual void UpdateLadderHumanContexts()
    {
        LadderDivision currentDivision = m_HeatwaveLadderContext.BottomLadderDivision;
        HumanContext currentMountedHuman = currentDivision.MountedHuman;

        if (currentMountedHuman != null)
        {
            // Moves at 500 units per second without overshooting, so the human reaches the bottom
            // and is rescued the next frame when the distance drops under 1. At 60 fps that is
            // about 8.3 units per frame.
            float distanceFromGround = Vector3.Distance(currentMountedHuman.transform.position, currentDivision.Bottom.position);

            if (distanceFromGround < HUMAN_DESCEND_THRESHOLD)
            {
                OnHumanRescued(currentMountedHuman);
            }
            else
            {
                m_HeatwaveLadderContext.BottomLadderDivision.MountedHuman.transform.position =
                    Vector3.MoveTowards(currentMountedHuman.transform.position, currentDivision.Bottom.position, LADDER_HUMAN_DESCEND_SPEED * Time.deltaTime);
            }
        }
    }

    protected virtual void OnHumanRescued(HumanContext RescuedHuman)
    {
        MiniGameCameraHandler.Instance.CancelFollow();
        // Cleared before anything else, so the next Update does not handle this human again.
        m_HeatwaveLadderContext.BottomLadderDivision.MountedHuman = null;
		RescuedHuman.transform.parent = m_SafeSpot;
		RescuedHuman.transform.localPosition = Vector3.zero;
		RescuedHuman.transform.localEulerAngles = Vector3.zero;

        RescuedHuman.SetCurrentState(eHumanStateId.RESCUED_STATE.ToString ());
        m_HumanController.UpdateSpawnerAnchor();
        // The success is added before the modulo test, so the count includes this rescue.
        m_ProgressionBar.AddSuccess();

        if (m_HumanController.AreAllHumanRescued())
        {
            OnMiniGameFinished();
        }
        else
        {
            m_InactivityTimer.Start();

            // With m_NbRescuedBeforeEvent = 3, rescues 3, 6, 9 and so on qualify. If the timer is
            // already running, it is restarted and its callback fires immediately, so the pending
            // event is not lost.
            if (m_EventIsAvalable && m_ProgressionBar.CurrentObjectifCount % m_NbRescuedBeforeEvent == 0)
            {
                if (m_EventProgressionTimer.IsStarted)
                {
                    m_EventProgressionTimer.Restart();
                    m_EventProgressionTimer.m_OnDone();
                }
                else
                {
                    m_EventProgressionTimer.Start();
                }
            }

            m_HumanController.Spawn(eHumanStateId.NEED_HELP_STATE, FIRST_SPAWN_INDEX);
            ShowHint();
        }
    }

	/// <summary>
	/// Stops any hint, then moves the minigame to its outro state.
	/// </summary>
	protected virtual void OnMiniGameFinished()
    {
        StopFTUXHint ();
		m_MinigameContext.SetCurrentState(TypeSafeEnum.GetName(eMinigameStateId.OUTRO_STATE));
    }

	/// <summary>
	/// Does nothing while the arrow is active. The arrow goes to the first on-screen human who
	/// needs help; otherwise to the last such human scanned; otherwise to Humans[0].
	/// </summary>
	protected virtual void ShowHint()
    {
        HumanContext hint = m_HumanController.Humans[0];

        if (!m_GPSArrow.IsActive)
        {
            for(int i = 0; i < m_HumanController.Humans.Count; i ++)
            {
                HumanContext human = m_HumanController.Humans[i];

                if (human.CurrentState.StateId == eHumanStateId.NEED_HELP_STATE.ToString ())
                {
                    if(IsOnScreen(human.transform))
                    {
                        m_GPSArrow.StartArrow(human.gameObject);
                        human.PlayStuckWithFireVO();
                        return;
                    }

                    hint = human;
                }
            }

            m_GPSArrow.StartArrow(hint.gameObject);
            hint.PlayStuckWithFireVO();
        }
    }

    /// <summary>
    /// Picks one voice line when no human who needs help is visible and another when one is.
    /// </summary>
    protected virtual void PlayHintVO()
    {
        if (NoVisibleHuman())
        {
            CodyController.Instance.Play(new CodyController.sCodyVOData("TUTO_HW_LADDER_04"), CodyController.eAnimationType.Idle, false, true);
        }
        else
        {
            CodyController.Instance.Play(new CodyController.sCodyVOData("TUTO_HW_LADDER_03"), CodyController.eAnimationType.Idle, false, true);
        }
    }

    /// <summary>
    /// Returns true when no human in NEED_HELP is on screen, including when the list is empty.
    /// </summary>
    protected virtual bool NoVisibleHuman()
    {
        for (int i = 0; i < m_HumanController.Humans.Count; i ++)
        {
            HumanContext human = m_HumanController.Humans[i];

            if (human.CurrentState.StateId == eHumanStateId.NEED_HELP_STATE.ToString() && IsOnScreen(human.transform))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Checks only viewport Y, from 0 to 0.8 inclusive, so the top fifth of the view and X position
    /// are ignored.
    /// </summary>
    protected virtual bool IsOnScreen(Transform human)
    {
        float viewPortPositionY = m_Camera.WorldToViewportPoint(human.position).y;

        if (viewPortPositionY <= 0.8f && viewPortPositionY >= 0.0f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fires at most m_NbOfRow - 1 times. With 4 rows it invalidates rows 0, 1 and 2 and sets the
    /// camera ratio to 1/4, 2/4 and then 3/4. The row call casts the humans controller to
    /// LadderHumansController.
    /// </summary>
    protected virtual void StartProgressionEven()
    {
        if (m_EventCount < m_NbOfRow - 1)
        {
            if (MiniGameCameraHandler.Instance != null && m_UpdateCameraFilter)
            {
                MiniGameCameraHandler.Instance.UpdateColorOnRatio((float)(m_EventCount + 1) / m_NbOfRow, 1.0f);
            }

            // The spreading line plays at most once per 10-second cooldown, even if events arrive
            // closer together.
            if (m_SpreadingVoReady)
            {
                m_SpreadingVoReady = false;
                m_DelayForFireSpreading.m_OnDone = () => { m_SpreadingVoReady = true; };
                m_DelayForFireSpreading.Start();
                CodyController.Instance.Play(new CodyController.sCodyVOData("TUTO_HW_SPRAY_04"), CodyController.eAnimationType.Idle, false, true);
            }

            ((LadderHumansController)m_HumanController).SetRowInvalide(m_EventCount++);
        }
    }

    /// <summary>
    /// Starts the ambient loop only if one named "AMB" is not already playing.
    /// </summary>
    protected virtual void PlayAmbSFX()
    {
        if (m_AMB_sfx.Count == 3 && !AudioManager.Instance.IsLoopingSFXPlaying ("AMB"))
        {
            AudioManager.Instance.PlayLoopingSFX ("AMB", m_AMB_sfx[0] , m_AMB_sfx[1] , m_AMB_sfx[2], 1.0f, true);
        }
    }

    protected virtual void StopAmbSFX()
    {
        AudioManager.Instance.StopLoopingSFX ("AMB", true);
    }

    /// <summary>
    /// Feeds the hint position to the ladder as a touch and forces the moving state, which then
    /// goes to retracting. Then it tweens the hand to the end anchor over 2 seconds after a
    /// 0.2-second delay.
    /// </summary>
    protected virtual void FTUXHintMove()
    {
        m_HeatwaveLadderContext.TouchedWorldPosition = m_FTUXHint.transform.position;
        m_HeatwaveLadderContext.SetCurrentState(eHeatwaveLadderStateId.MOVING_STATE.ToString());
        m_HeatwaveLadderContext.GetState (eHeatwaveLadderStateId.MOVING_STATE.ToString()).NextStateID = eHeatwaveLadderStateId.RETRACTING_STATE.ToString ();

        Hashtable ht = new Hashtable();
        ht.Add("name", FTUX_ITWEEN_NAME);
        ht.Add("delay", 0.2f);
        ht.Add("position", m_FTUXEndAnchor);
        ht.Add("time", 2.0f);
        ht.Add("onupdatetarget", this.gameObject);
        // iTween calls these handlers by method name on this GameObject, so renaming them silently
        // breaks the hint.
        ht.Add("onupdate", "OnFTUXHinUpdate");
        ht.Add("oncompletetarget", this.gameObject);
        ht.Add("oncomplete", "OnFTUXHintEnd");
        ht.Add("easetype", iTween.EaseType.easeInOutQuad);
        iTween.MoveTo(m_FTUXHint.gameObject, ht);
    }

    /// <summary>
    /// Copies the hand's position every tween frame so the ladder follows the drag.
    /// </summary>
    protected virtual void OnFTUXHinUpdate()
    {
        m_HeatwaveLadderContext.TouchedWorldPosition = m_FTUXHint.transform.position;
    }

    /// <summary>
    /// Plays "unpush" and stops the hint 0.5 seconds after that clip ends.
    /// </summary>
    protected virtual void OnFTUXHintEnd()
    {
        m_FTUXHint.Play("unpush");
        m_FTUXAnimationTimer.m_OnDone = StopFTUXHint;
        m_FTUXAnimationTimer.Start(m_FTUXHint["unpush"].length + 0.5f);
    }
}
