/*
 * Slide state of the dodge minigame. Initialize reads the slide duration from configuration, 0.7 s
 * by default, and gives 15% of it to the trail's travel. On entry it shrinks the collider if it
 * came from jump. It then starts a coroutine that waits one frame before starting the looping
 * slide clip, the trail, the sound and the particles. While sliding, a time-scaled timer ends the
 * state into idle after the duration. Once Jump is pressed, that timer no longer ends the state;
 * instead the slide-jump-start clip's end callback finishes it into jump. OnEnd clears the trail
 * and stops the particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Core;
using TelraTia.LandanoAnimations;
using TelraTia.Extensions;

namespace RescueBots.ZalvimexPrimeDodge
{
  public class ZalvimexPrimeDodgeSlideState : ZalvimexPrimeDodgeState
  {
    private const string CONFIG_KEY_SLIDE_DURATION = "DodgeMinigameSlideDuration";
    private const string SLIDE_SFX = "TRBGRH_OPD_Slide";

    private const float DEFAULT_SLIDE_DURATION = 0.7f;
    private const float TRAIL_END_X_POSITION = -250;
    
    [SerializeField] private TrailRenderer m_Trail;
    [SerializeField] private List<ParticleSystem> m_Particles;
    
    /// <summary>
    /// The trail's local position at the end of its travel.
    /// </summary>
    private Vector3 m_TrailPosition = new Vector3(TRAIL_END_X_POSITION, 0, 0);

    private StoppableCoroutine m_StartSlideCoroutine;

    private float m_SlideDuration;
    private float m_TrailMoveTime;
    
    private bool m_IsSliding;
    private bool m_IsJumping;

    protected override void OnDestroy()
    {
      base.OnDestroy();

      // Stops the pending coroutine if the object is destroyed while it is still waiting.
      if (m_StartSlideCoroutine != null)
      {
        m_StartSlideCoroutine.Stop();
        m_StartSlideCoroutine = null;
      }
    }

    public override void Initialize()
    {
      base.Initialize();

      ConfigurationManager configurationManager = ConfigurationManager.Instance;
      m_SlideDuration = configurationManager.GetFloatValue(CONFIG_KEY_SLIDE_DURATION, DEFAULT_SLIDE_DURATION);

      // With the 0.7 s default the trail travels for 0.105 s, and its lifetime becomes 0.595 s.
      m_TrailMoveTime = m_SlideDuration * 0.15f;
    }
    
    public override void OnBegin()
    {
      base.OnBegin();

      m_IsSliding = false;
      m_IsJumping = false;
      m_NextStateID = eZalvimexPrimeDodgeStateId.IDLE_STATE;

      m_Trail.time = m_SlideDuration - m_TrailMoveTime;
      
      // When the slide comes from idle, idle's Slide has already shrunk the collider.
      if (m_ZalvimexPrimeDodgeContext.PreviousStateId == eZalvimexPrimeDodgeStateId.JUMP_STATE)
      {
        SetSlideColliderSize();
      }

      // The string argument is unused.
      StartSlideCycle(string.Empty);
    }

    public override void UpdateState()
    {
      base.UpdateState();
      
      // Nothing advances until the coroutine has started the slide, so the wait frame doesn't
      // count toward the duration.
      if (m_IsSliding)
      {
        // Vector3.Lerp clamps its factor to 0..1, so after m_TrailMoveTime the trail stays at x =
        // -250.
        m_Trail.transform.localPosition = Vector3.Lerp(Vector3.zero, m_TrailPosition, m_CurrentTime / m_TrailMoveTime);

        m_CurrentTime += Time.deltaTime * DodgeController.GlobalTimeScale;

        // Once a jump has been requested, only the slide-jump clip's callback can end the state.
        if (!m_IsJumping && m_CurrentTime > m_SlideDuration)
        {
          OnAnimationDone(SLIDE_CYCLE);
        }
      }
    }

    public override void Jump()
    {
      m_IsJumping = true;
      m_NextStateID = eZalvimexPrimeDodgeStateId.JUMP_STATE;

      Hashtable hashtable = new Hashtable();
      System.Action<string> animationDone = OnAnimationDone;
      hashtable.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, animationDone);

      m_ZalvimexPrimeDodgeContext.PrimeAnimator.Play(SLIDE_JUMP_START, hashtable);
    }

    public override void OnEnd()
    {
      base.OnEnd();

      // Zero trail time, deactivation and a position reset leave the trail ready to start from the
      // origin on the next slide.
      m_Trail.time = 0;
      m_Trail.gameObject.SetActive(false);
      m_Trail.gameObject.transform.localPosition = Vector3.zero;

      // m_Particles must be assigned, because both loops index it.
      for (int i = 0; i < m_Particles.Count; i++)
      {
        m_Particles[i].Stop();
      }
    }
    
    private void StartSlideCycle(string s)
    {
      m_StartSlideCoroutine = this.StartStoppableCoroutine(PlaySlideAnimation(), true);
    }

    IEnumerator PlaySlideAnimation()
    {
      // just waiting a frame to make sure the run animation has the time to start
      yield return new WaitForEndOfFrame();
      
      // The timer is reset here rather than in OnBegin, so the slide duration counts from when the
      // clip actually starts.
      m_CurrentTime = 0;
      m_IsSliding = true;

      Hashtable parameters = new Hashtable();
      parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
      parameters.Add(LandanoAnimator.eAnimationParameters.CROSSFADE, true);

      m_ZalvimexPrimeDodgeContext.PrimeAnimator.Play(SLIDE_CYCLE, parameters);
      m_Trail.gameObject.SetActive(true);

      AudioManager.Instance.PlaySFX(SLIDE_SFX, false, 0, 1);

      for (int i = 0; i < m_Particles.Count; i++)
      {
        m_Particles[i].Play();
      }
    }
  }
}
