using UnityEngine;

/// <summary>
/// Caught flobster that replays its captive animation and sound at random intervals.
/// </summary>
public class FlobsterCaughtState : HookableObjectCaughtState
{
    /// <summary>
    /// Random replay interval range in seconds, e.g. a roll of 7.3 replays about 7.3 seconds later.
    /// </summary>
    protected const float MIN_DELAY_ANIMATION = 5f;
    protected const float MAX_DELAY_ANIMATION = 10f;

    #region Variables

    protected Timer m_PlayAnimationTimer = new Timer(0f);

    #endregion

    #region HookableObjectCaughtState implementation

    public override void OnBegin()
    {
        // Call base method
        base.OnBegin();

        // Have the flobster face the camera
        (m_HookableObjectContext as FlobsterContext).FaceCamera();

        // PlayAnimation starts the timer before its callback is set below; the first expiry only
        // happens in later UpdateState calls.
        PlayAnimation();

        // Prepare the timer for random animation
        m_PlayAnimationTimer.m_OnDone = OnTimerDone;
        m_PlayAnimationTimer.IsHandlingPauseManager = true;
    }

    public override void UpdateState()
    {
        // Call base method
        base.UpdateState();

        // Update the timer
        m_PlayAnimationTimer.Update();
    }
    #endregion

    #region Publics and Internals

    protected virtual void OnTimerDone()
    {
        PlayAnimation();
    }

    /// <summary>
    /// Each play schedules the next one, keeping the loop going for as long as this state updates.
    /// </summary>
    protected virtual void PlayAnimation()
    {
        (m_HookableObjectContext as FlobsterContext).FrontAnimation.Play(m_AnimationName);

        // Play the SFX
        AudioManager.Instance.PlaySFX("TRBGRH_BH_FlobsterCaptive");

        // Restart the timer
        m_PlayAnimationTimer.Start(Random.Range(MIN_DELAY_ANIMATION, MAX_DELAY_ANIMATION));
    }

    #endregion
}
