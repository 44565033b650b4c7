/*
 * Plays the garage opening sequence. Open fades the snow overlay to transparent over one second
 * and starts the particles. When the fade ends, iTween calls OnSnowFadeCompleted, which plays the
 * door animation and waits its length before firing m_OnGarageOpened. ShowSoundHint is a separate
 * path: it starts a tap hint with one voice clip and plays a second clip one second later. Both
 * timers advance only through Update.
 */
using System.Collections;
using UnityEngine;

public class AvalancheGarage : MonoBehaviour
{
    public delegate void OnGarageOpened();

    protected const string OPEN_ANIMATION_NAME = "OpenDoor";

    protected const float HELP_TIMER = 1.0f;
    protected const float FADE_TIME = 1.0f;

    public OnGarageOpened m_OnGarageOpened;

    [SerializeField] protected Animation m_Animation;
    [SerializeField] protected TapHint m_SoundHint;
    [SerializeField] protected LandanoSprite m_SnowOverlay;
    [SerializeField] protected ParticleSystem m_ParticleSystem;

    protected Timer m_HelpTimer = new Timer(HELP_TIMER, false);
    /// <summary>
    /// The zero duration is a placeholder; the door animation's clip length is passed in when the
    /// timer starts.
    /// </summary>
    protected Timer m_DoorOpeningTimer = new Timer(0.0f, false);

    protected virtual void Update()
    {
        m_HelpTimer.Update();
        m_DoorOpeningTimer.Update();
    }

    public virtual void ShowSoundHint()
    {
        m_SoundHint.StartHint();
        AudioClip clip = AudioManager.Instance.GetVOAudioClip("HINT_CIV_01_F");
        AudioManager.Instance.PlaySFX(clip);

        m_HelpTimer.IsHandlingPauseManager = true;
        m_HelpTimer.m_OnDone = OnHelpTimerDone;
        m_HelpTimer.Start();
    }

    public virtual void Open()
    {
        Hashtable parameters = new Hashtable();
        parameters.Add("alpha", 0f);
        parameters.Add("time", FADE_TIME);
        parameters.Add("easetype", iTween.EaseType.easeInQuad);
        // iTween finds this method by name on the oncompletetarget object, so renaming
        // OnSnowFadeCompleted silently breaks the chain to the door animation.
        parameters.Add("oncomplete", "OnSnowFadeCompleted");
        parameters.Add("oncompletetarget", gameObject);
        iTween.FadeTo(m_SnowOverlay.gameObject, parameters);

        m_ParticleSystem.Play();
    }

    protected virtual void OnHelpTimerDone()
    {
        AudioClip clip = AudioManager.Instance.GetVOAudioClip("HINT_CIV_01_M");
        AudioManager.Instance.PlaySFX(clip);
    }

    protected virtual void OnSnowFadeCompleted()
    {
        m_Animation.Play(OPEN_ANIMATION_NAME);

        m_DoorOpeningTimer.IsHandlingPauseManager = true;
        m_DoorOpeningTimer.m_OnDone = OnDoorOpeningTimerDone;
        // Timing the clip length makes the open callback fire when the door animation ends; the
        // indexer gives no state if the clip name is missing from m_Animation.
        m_DoorOpeningTimer.Start(m_Animation[OPEN_ANIMATION_NAME].length);
    }

    protected virtual void OnDoorOpeningTimerDone()
    {
        // The listener is optional; without one the sequence simply ends here.
        if (m_OnGarageOpened != null)
        {
            m_OnGarageOpened();
        }
    }
}
