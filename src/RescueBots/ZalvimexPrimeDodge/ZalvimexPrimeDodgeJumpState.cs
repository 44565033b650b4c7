/*
 * Jump state of the dodge minigame. Initialize reads the height and duration from configuration,
 * falling back to 375 and 1 s, and scales the animator so the jump clip spans that duration. Each
 * frame the player moves on a sine arc driven by a timer scaled by the global time scale. The
 * animator's clip-end callback normally ends the state, but callbacks before half the duration are
 * ignored. If one arrived that early, the state's own timer ends it instead. A slide requested
 * near the end sends the state into slide rather than idle.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Core;
using TelraTia.LandanoAnimations;

namespace RescueBots.ZalvimexPrimeDodge
{
  public class ZalvimexPrimeDodgeJumpState : ZalvimexPrimeDodgeState
  {
    private const string CONFIG_KEY_JUMP_HEIGHT = "DodgeMinigameJumpHeight";
    private const string CONFIG_KEY_JUMP_DURATION = "DodgeMinigameJumpDuration";
    private const string JUMP_SFX = "TRBGRH_OPD_Jump";
    private const float SLIDE_THRESHOLD = 0.2f;
    private const float DEFAULT_JUMP_HEIGHT = 375;
    private const float DEFAULT_JUMP_DURATION = 1f;
    
    [SerializeField] private Transform m_PlayerTransform;

    private Vector3 m_PlayerNextPosition;

    private float m_JumpHeight;
    private float m_JumpDuration;
    private float m_StartHeight;
    private float m_AnimationSpeed;
    private float m_AnimationTime;

    private bool m_Slide;
    private bool m_LandanoAnimatorDoneMessedUp;

    public override void Initialize()
    {
      base.Initialize();

      ConfigurationManager configurationManager = ConfigurationManager.Instance;
      m_JumpHeight = configurationManager.GetFloatValue(CONFIG_KEY_JUMP_HEIGHT, DEFAULT_JUMP_HEIGHT);
      m_JumpDuration = configurationManager.GetFloatValue(CONFIG_KEY_JUMP_DURATION, DEFAULT_JUMP_DURATION);

      m_AnimationTime = m_ZalvimexPrimeDodgeContext.PrimeAnimator.GetAnimationClipLength(JUMP);
      // Example: a 0.8 s clip with a 1 s duration gives speed 0.8, so the clip takes 0.8 / 0.8 = 1
      // s.
      m_AnimationSpeed = m_AnimationTime / m_JumpDuration;
    }
    
    public override void OnBegin()
    {
      base.OnBegin();

      // Idle is the default next state; only a late Slide request changes it.
      m_NextStateID = eZalvimexPrimeDodgeStateId.IDLE_STATE;
      m_Slide = false;
      m_CurrentTime = 0;
      m_PlayerNextPosition = m_PlayerTransform.position;
      m_StartHeight = m_PlayerNextPosition.y;
      m_LandanoAnimatorDoneMessedUp = false;

      Hashtable hashtable = new Hashtable();
      System.Action<string> animationDone = OnAnimationDone;
      hashtable.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, animationDone);
      hashtable.Add(LandanoAnimator.eAnimationParameters.CROSSFADE, true);
      hashtable.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
      
      m_ZalvimexPrimeDodgeContext.PrimeAnimator.Play(JUMP, hashtable);
      m_ZalvimexPrimeDodgeContext.PrimeAnimator.Speed = m_AnimationSpeed;

      AudioManager.Instance.PlaySFX(JUMP_SFX, false, 0, 1);
    }

    public override void UpdateState()
    {
      base.UpdateState();

      // The timer and the animator speed both use the global time scale, so slow motion keeps the
      // arc and the clip in step.
      m_CurrentTime += Time.deltaTime * DodgeController.GlobalTimeScale;

      m_ZalvimexPrimeDodgeContext.PrimeAnimator.Speed = m_AnimationSpeed * DodgeController.GlobalTimeScale;
      
      // This is an absolute y, not an offset from the start. With height 375 and duration 1, it
      // reaches 375 at 0.5 s and about 265 at 0.25 s.
      m_PlayerNextPosition.y = m_JumpHeight * Mathf.Sin(Mathf.PI * (m_CurrentTime / m_JumpDuration));
      
      // Past the duration the sine turns negative, and this clamp also keeps the player from
      // dipping below where the jump began.
      if (m_PlayerNextPosition.y < m_StartHeight)
      {
        m_PlayerNextPosition.y = m_StartHeight;
      }

      m_PlayerTransform.position = m_PlayerNextPosition;

      // see message below, in the else.
      if (m_LandanoAnimatorDoneMessedUp && m_CurrentTime > m_JumpDuration && m_CurrentTime > m_AnimationTime)
      {
        OnAnimationDone(JUMP);
      }
    }
    
    public override void Slide()
    {
      // handles the case when the user taps Slide when the character is higher up
      
      if (m_JumpDuration - m_CurrentTime < SLIDE_THRESHOLD)
      {
        m_Slide = true;
      }
    }

    protected override void OnAnimationDone(string clipName)
    {
      // the current time is used because the LandanoAnimationDone messes up sometimes. We are relying on our own
      // timer because the animation can take a bit longer to end and this is problematic.
      if (m_CurrentTime < m_JumpDuration / 2f)
      {
        m_LandanoAnimatorDoneMessedUp = true;
        return;
      }
      
      base.OnAnimationDone(clipName);

      // Landing snaps the player back to the start height and resets the animator speed to 1, so
      // later clips play at normal speed.
      m_PlayerNextPosition.y = m_StartHeight;
      m_PlayerTransform.position = m_PlayerNextPosition;

      m_ZalvimexPrimeDodgeContext.PrimeAnimator.Speed = 1;

      if (m_Slide)
      {
        m_NextStateID = eZalvimexPrimeDodgeStateId.SLIDE_STATE;
      }
    }
  }
}
