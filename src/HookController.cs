/*
 * Runs a hook minigame: it routes touches to the blade hook, tracks a list of hookable objects
 * against a progression bar, and drives hints. PlayIntro initializes the blade hook and every
 * hookable. Initialize sizes the bar and starts a hint timer, which re-arms itself when it expires
 * and on every touch. Each accomplished objective advances the bar, then either ends the minigame
 * once all hookables are caught or plays encouragement from time to time.
 */
using UnityEngine;
using System.Collections.Generic;

public class HookController : MinigameController
{
    #region Variables
    protected const float HINT_TIMER_TIME = 6f; // In seconds

    [SerializeField]
    protected BladeHookContext m_BladeHookContext;
    public BladeHookContext BladeHookContext
    {
        get { return m_BladeHookContext; }
    }

    [SerializeField]
    protected ProgressionBar m_ProgressionBar;

    [SerializeField]
    protected List<HookableObjectContext> m_Hookables = new List<HookableObjectContext>();
    public List<HookableObjectContext> Hookables
    {
        get { return m_Hookables; }
    }

    // Helper attributes
    protected Timer m_HintTimer = new Timer(HINT_TIMER_TIME);

    [SerializeField]
    protected DropZone m_DropZone;
    public DropZone DropZone
    {
        get { return m_DropZone; }
    }

    [SerializeField]
    protected string m_VOMustContinue;

    /// <summary>
    /// Alternates the encouragement: true means the next one is the must-continue VO, false means
    /// the congratulation.
    /// </summary>
    protected bool m_BoolToAlternateVO = true;

    #endregion

	#region MonoBehaviour methods

    /// <summary>
    /// In the shown code the hint timer is ticked only here, so overrides must call this base
    /// method.
    /// </summary>
    protected virtual void Update()
    {
        // Update the hint timer
        m_HintTimer.Update();
    }

	#endregion

	#region IMinigameController implementation

	/// <summary>
	/// Sizes the bar to one step per hookable (8 hookables give 8 steps) and arms the repeating
	/// hint timer before the base setup runs.
	/// </summary>
	public override void Initialize ()
    {
        // Init the progression bar
        m_ProgressionBar.Init(m_Hookables.Count);

        // Prepare the hint timer
        m_HintTimer.m_OnDone = OnHintTimerDone;
        m_HintTimer.Start();

        // Call base method
        base.Initialize();
	}

    #endregion

    #region Event Handling
    /// <summary>
    /// The bar is advanced first, so the count that OnMoreObjectiveToGet reads already includes
    /// this objective.
    /// </summary>
    public virtual void OnObjectiveAccomplished()
    {
        // Update UI
        m_ProgressionBar.AddSuccess();

        if (AreAllObjectivesAccomplished())
        {
            OnAllObjectivesAccomplished();
        }
        else
        {
            OnMoreObjectiveToGet();
        }
    }

    protected virtual void OnAllObjectivesAccomplished()
    {
        // Stop the hint timer
        m_HintTimer.Stop();

        // Notify that we are done with all objectives
        m_MinigameContext.CurrentState.IsDone = true;

        SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_CongratulationVOs.ToArray(), CodyController.eAnimationType.Idle, true);
    }

    /// <summary>
    /// Plays encouragement on every third objective except the last, and skips it while a VO is
    /// playing. With 9 hookables, count 3 plays the must-continue VO and count 6 plays the
    /// congratulation. The flag flips only when something actually plays.
    /// </summary>
    protected virtual void OnMoreObjectiveToGet()
    {
        // Some more rules
        int currentObjectifCount = m_ProgressionBar.CurrentObjectifCount;

        // If we are in the middle of all objectives
        if (!VOController.Instance.IsVOPlaying && currentObjectifCount % 3 == 0 && currentObjectifCount != m_Hookables.Count)
        {
            if (m_BoolToAlternateVO)
            {
                m_BoolToAlternateVO = false;
                VOController.Instance.PlayVO(new VOController.sVOInfo(m_VOMustContinue));
            }
            else
            {
                m_BoolToAlternateVO = true;
                SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_CongratulationVOs.ToArray(), CodyController.eAnimationType.Idle, true);
            }
        }
    }
    #endregion

    #region Publics and Internals
    /// <summary>
    /// Returns true for an empty list, and false as soon as one hookable is not in the caught
    /// state.
    /// </summary>
    protected virtual bool AreAllObjectivesAccomplished()
    {
        foreach (HookableObjectContext hookableObjectContext in m_Hookables)
        {
            if (!hookableObjectContext.IsCaught())
            {
                return false;
            }
        }

        return true;
    }
    #endregion

    #region Hint
    /// <summary>
    /// Fires after 6 seconds without a touch and re-arms itself, so hints repeat until the player
    /// touches the screen.
    /// </summary>
    protected virtual void OnHintTimerDone()
    {
        StartAllPossibleHint();

        // Reset the timer
        m_HintTimer.Start();
    }

    /// <summary>
    /// Only hookables in the normal state get hints. The hand tap hint is added only while no
    /// objective has been accomplished yet.
    /// </summary>
    protected virtual void StartAllPossibleHint()
    {
        foreach (HookableObjectContext hookableObjectContext in m_Hookables)
        {
            if (hookableObjectContext.IsInNormalState())
            {
                hookableObjectContext.Hint.StartHint();

                // For the first objective, we start an hand hint
                if (m_ProgressionBar.CurrentObjectifCount == 0)
                {
                    HandTapHint handTapHint = hookableObjectContext.HandTapHint;
                    if (handTapHint != null)
                    {
                        handTapHint.StartHint();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops both hints on every hookable whatever its state, so hookables that were hinted while
    /// normal are cleared even after their state has changed.
    /// </summary>
    protected virtual void StopAllHint()
    {
        foreach (HookableObjectContext hookableObjectContext in m_Hookables)
        {
            hookableObjectContext.Hint.StopHint();

            // Stop the hand tap hint anyway (only the first has one at the time)
            HandTapHint handTapHint = hookableObjectContext.HandTapHint;
            if (handTapHint != null)
            {
                handTapHint.StopHint();
            }
        }
    }
    #endregion

    #region IInputMinigameTarget impplementation

    /// <summary>
    /// Any touch re-arms the hint timer and clears the hints before the blade hook sees the touch.
    /// The touch is always reported as handled.
    /// </summary>
    public override bool OnTouchBegan(TouchEvent evt)
    {
        // Reset hint timer
        m_HintTimer.Start();

        // Stop hint
        StopAllHint();

        // Handle blade hook
        if (m_BladeHookContext != null)
        {
            m_BladeHookContext.OnTouchBegan(evt);
        }

        return true;
    }
    public override void OnTouchMoved(TouchEvent evt)
    {
        // Handle blade hook
        if (m_BladeHookContext != null)
        {
            m_BladeHookContext.OnTouchMoved(evt);
        }
    }
    public override void OnTouchEnded(TouchEvent evt)
    {
        // Handle blade hook
        if (m_BladeHookContext != null)
        {
            m_BladeHookContext.OnTouchEnded(evt);
        }
    }
    #endregion

    /// <summary>
    /// Init resets each hookable's state, so subclasses that set states at intro, as
    /// CratesHookController does, must act after this base call.
    /// </summary>
    public override void PlayIntro()
    {
        // Call base method
        base.PlayIntro();

        // Init BladeHookContext
        m_BladeHookContext.Init();

        // Init HookableObjects
        foreach (HookableObjectContext hookableObjectContext in m_Hookables)
        {
            hookableObjectContext.Init();
        }
    }
}
