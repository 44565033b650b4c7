/*
 * Base class for the dodge states. Holds the clip names, copies the serialized state id into
 * StateId on Awake, and keeps a typed context from AssignContext. Initialize writes to the
 * context, so it needs the context assigned first. Every state's UpdateState adds to a hit-line
 * timer on the context. Hit plays a sound and, if no other line is playing and more than 15 s have
 * passed, the hit line. OnAnimationDone marks the state done, and SetSlideColliderSize stops the
 * run loop and shrinks the slide transform's y scale.
 */
using TelraTia.LandanoAnimations;
using UnityEngine;

namespace RescueBots.ZalvimexPrimeDodge
{
  public class ZalvimexPrimeDodgeState : CommonState
  {
    public const string RUN_CYCLE = "BotRunCycle";
    protected const string JUMP = "BotJump";
    protected const string JUMP_END = "BotJumpEnd";
    public const string SLIDE_CYCLE = "BotSlideCycle";
    public const string SLIDE_START = "BotSlideStart";
    public const string SLIDE_TO_RUN = "BotSlideToRun";
    protected const string SLIDE_JUMP = "BotSlideJump";
    protected const string SLIDE_JUMP_START = "BotSlideJumpStart";
    protected const string SLIDE_JUMP_END = "BotSlideJumpEnd";
    protected const string SLIDE_HIT_ANIM = "BotObstacle";
    protected const string RUN_TAG = "OP_RUN_SFX";
        
    private const string HIT_SFX = "TRBGRH_OPD_Hit";
    /// <summary>
    /// The y scale applied to SlideScaleTransform while sliding; x and z stay at 1.
    /// </summary>
    private const float SLIDE_COLLIDER_Y_RATIO = .75f;
    private const string ON_HIT_VO = "TUTO_CH_RACE_04";
    /// <summary>
    /// Initialize seeds the context timer with this value. Because the check is strictly greater,
    /// the first hit can play the line after one frame of updates.
    /// </summary>
    private const float TIME_BETWEEN_HIT_VOS = 15;

    [SerializeField]
    [TypeSafeEnum(typeof(eZalvimexPrimeDodgeStateId))]
    public string m_ZalvimexPrimeDodgeState;

    protected ZalvimexPrimeDodgeContext m_ZalvimexPrimeDodgeContext;
    /// <summary>
    /// Per-state timer; the subclasses reset and advance it themselves.
    /// </summary>
    protected float m_CurrentTime;

    /// <summary>
    /// Initialize sets this to one, so when it is applied only y differs.
    /// </summary>
    private Vector3 m_Scale;

    protected virtual void Awake()
    {
      StateId = m_ZalvimexPrimeDodgeState;
    }
    
    public virtual void Initialize()
    {
      m_Scale = Vector3.one;
      m_ZalvimexPrimeDodgeContext.TimeSinceLastPlayedHitVO = TIME_BETWEEN_HIT_VOS;
    }

    public override void UpdateState()
    {
      base.UpdateState();

      // Not multiplied by GlobalTimeScale, so the spacing between hit lines ignores the game's
      // slow motion.
      m_ZalvimexPrimeDodgeContext.TimeSinceLastPlayedHitVO += Time.deltaTime;
    }

    public override void AssignContext(Context context)
    {
      base.AssignContext(context);
      
      m_ZalvimexPrimeDodgeContext = context as ZalvimexPrimeDodgeContext;
    }

    public virtual void Jump()
    {
    }

    public virtual void Slide()
    {
    }

    public virtual void Hit()
    {
      AudioManager.Instance.PlaySFX(HIT_SFX, false, 0, 1);

      // Example: a hit 10 s after the last hit line plays only the sound; one at 16 s also plays
      // the line and resets the timer to 0.
      bool canPlayVO = !VOController.Instance.IsVOPlaying && m_ZalvimexPrimeDodgeContext.TimeSinceLastPlayedHitVO > TIME_BETWEEN_HIT_VOS;

      if (canPlayVO)
      {
        m_ZalvimexPrimeDodgeContext.TimeSinceLastPlayedHitVO = 0;

        VOController.sVOInfo hitVO = new VOController.sVOInfo(ON_HIT_VO);
        VOController.Instance.PlayVO(hitVO, null);
      }
    }

    protected virtual void OnAnimationDone(string clipName)
    {
      m_IsDone = true;
    }
    
    protected void SetSlideColliderSize()
    {
      // The footstep loop is stopped whenever the collider shrinks for a slide.
      StopRunSfx();
      
      m_Scale.y = SLIDE_COLLIDER_Y_RATIO;
      m_ZalvimexPrimeDodgeContext.SlideScaleTransform.localScale = m_Scale;
    }

    protected void StopRunSfx()
    {
      AudioManager.Instance.StopLoopingSFX(RUN_TAG, false);
    }
  }
}
