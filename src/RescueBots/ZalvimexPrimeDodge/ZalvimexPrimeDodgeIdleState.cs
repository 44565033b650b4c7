/*
 * Running state of the dodge minigame. On entry it first plays a transition clip when arriving
 * from jump or slide, restoring full scale after a slide, then loops the run cycle and footstep
 * sound. Jump, which needs the character enabled, and Slide set the next state and finish through
 * OnAnimationDone. A hit plays the obstacle clip, and while it plays, finishing is blocked. When
 * that clip ends, running resumes. Whenever the run cycle starts after the minigame has finished,
 * the state moves to the end state.
 */
using System.Collections;
using TelraTia.LandanoAnimations;
using UnityEngine;

namespace RescueBots.ZalvimexPrimeDodge
{
  public class ZalvimexPrimeDodgeIdleState : ZalvimexPrimeDodgeState
  {
    private const string RUN_SFX = "TRBGRH_OPD_Footsteps";
    [SerializeField] private ObstacleController m_ObstacleController;
    
    private bool m_IsHit;
    
    public override void OnBegin()
    {
      base.OnBegin();

      if (m_ZalvimexPrimeDodgeContext.PreviousStateId == eZalvimexPrimeDodgeStateId.JUMP_STATE)
      {
        Hashtable hashtable = new Hashtable();
        System.Action<string> animationDone = PlayRunAnimation;
        // ClampForever holds the last frame until the end callback swaps in the run cycle.
        hashtable.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
        hashtable.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, animationDone);

        m_ZalvimexPrimeDodgeContext.PrimeAnimator.Play(JUMP_END, hashtable);
      }
      else if (m_ZalvimexPrimeDodgeContext.PreviousStateId == eZalvimexPrimeDodgeStateId.SLIDE_STATE)
      {
        m_ZalvimexPrimeDodgeContext.SlideScaleTransform.localScale = Vector3.one;
        
        Hashtable hashtable = new Hashtable();
        System.Action<string> animationDone = PlayRunAnimation;
        hashtable.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
        hashtable.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, animationDone);

        m_ZalvimexPrimeDodgeContext.PrimeAnimator.Play(SLIDE_TO_RUN, hashtable);
      }
      else
      {
        // Entries from any other state start running at once; the clip-name argument isn't used.
        PlayRunAnimation(string.Empty);
      }

      // telling this because in the intro we want to stop before the obstacles start moving.
      m_ObstacleController.IsIdle = true;
    }
    
    public override void Jump()
    {
      if (m_ZalvimexPrimeDodgeContext.IsZalvimexEnabled)
      {
        m_NextStateID = eZalvimexPrimeDodgeStateId.JUMP_STATE;
        // The clip name is only passed through; base OnAnimationDone marks the state done. During
        // a hit, m_NextStateID still changes but the state doesn't finish.
        OnAnimationDone(RUN_CYCLE);
      }
    }

    public override void Slide()
    {
      m_NextStateID = eZalvimexPrimeDodgeStateId.SLIDE_STATE;
      // The collider shrinks here because the slide state only shrinks it itself when it is
      // entered from jump.
      SetSlideColliderSize();
      OnAnimationDone(RUN_CYCLE);
    }

    public override void Hit()
    {
      base.Hit();

      // While this is set, OnAnimationDone returns early, so jump and slide requests can't end the
      // state mid-hit.
      m_IsHit = true;

      Hashtable hashtable = new Hashtable();
      System.Action<string> animationDone = HitAnimDone;
      hashtable.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, animationDone);

      m_ZalvimexPrimeDodgeContext.PrimeAnimator.Play(SLIDE_HIT_ANIM, hashtable);
    }

    public override void OnEnd()
    {
      base.OnEnd();

      StopRunSfx();

      // making sure the slow motion ended. Just in case this state ends before the hint is over.

      m_ObstacleController.EndSlowMotion();
    }

    protected override void OnAnimationDone(string clipName)
    {
      if (m_IsHit) return;

      base.OnAnimationDone(clipName);
    }

    private void HitAnimDone(string previousClip)
    {
      m_IsHit = false;

      // Scale goes back to one here, which undoes a slide's shrink that was requested during the
      // hit.
      m_ZalvimexPrimeDodgeContext.SlideScaleTransform.localScale = Vector3.one;

      PlayRunAnimation(previousClip);
    }

    private void PlayRunAnimation(string previousClip)
    {
      Hashtable hashtable = new Hashtable();
      hashtable.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
      m_ZalvimexPrimeDodgeContext.PrimeAnimator.Play(RUN_CYCLE, hashtable);

      // Checked each time the run cycle restarts, so after landing, after a slide or after a hit
      // the state hands over to the end state once the minigame is finished.
      if (m_ZalvimexPrimeDodgeContext.IsMinigameFinished)
      {
        m_NextStateID = eZalvimexPrimeDodgeStateId.END_STATE;
        m_IsDone = true;
      }

      // The loop is keyed by RUN_TAG, which StopRunSfx uses to stop it.
      AudioManager.Instance.PlayLoopingSFX(RUN_TAG, string.Empty, RUN_SFX, string.Empty, 1f, false);
    }
  }
}
