/*
 * Lazily created singleton that pauses and resumes the game in one step. Pause does nothing when
 * already paused; otherwise it stops each animated sprite, Animation, iTween and
 * InterpolationAnimation it finds running and records it, pauses sound effects through
 * AudioManager, and only then calls PauseBegin on each registered PausableComponent. Resume runs
 * in the opposite order: listeners first, then the recorded objects are restarted and their lists
 * cleared, so it restarts only what the previous Pause stopped.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Pauses and resumes the registered listeners, the playing animations, tweens and sounds.
/// </summary>
public class PauseManager
{
  // Private fields

  private static PauseManager m_Instance = null;

  private bool isPaused;
  /// <summary>
  /// Holds the pause state as it was just before OnApplicationPause paused the game.
  /// </summary>
  private bool m_IsPausedOnFocusLost;
  private List<PausableComponent> m_ListenersList = new List<PausableComponent>();
  private List<LandanoAnimatedSprite> m_AnimatedSpritesPlaying = new List<LandanoAnimatedSprite>();
  private List<iTween> m_TweensPlaying = new List<iTween>();
  private List<InterpolationAnimation> m_InterpolationAnimationsPlaying = new List<InterpolationAnimation>();
  private List<Animation> m_AnimationsPlaying = new List<Animation>();

  // Construction

  private PauseManager()
  {
    // The instance registers itself here, which is why Init only has to call new.
    m_Instance = this;
  }

  ~PauseManager()
  {
    for (int i = 0; i < this.m_ListenersList.Count; i++)
    {
      this.m_ListenersList[i] = null;
    }

    this.ClearAll();
    this.m_ListenersList = null;
    m_Instance = null;
  }

  // Properties

  public bool IsPaused
  {
    get
    {
      return this.isPaused;
    }
  }

  public static PauseManager Instance
  {
    get
    {
      // Init runs on every access, so Instance never returns null.
      Init();

      return m_Instance;
    }
  }

  public static bool IsInstanceNull
  {
    get
    {
      // Lets callers check for the manager without creating it as a side effect.
      return m_Instance == null;
    }
  }

  // Public methods

  public static void Init()
  {
    if (m_Instance == null)
    {
      new PauseManager();
    }
  }

  public void ClearAll()
  {
    // Only listeners are removed; the lists of stopped animations are left as they are.
    this.m_ListenersList.Clear();
  }

  public void Pause()
  {
    if (this.isPaused)
    {
      return;
    }

    this.OnPrePause();
    // The flag is set after the scene objects are frozen but before any listener runs, so a
    // listener that reads IsPaused already sees true.
    this.isPaused = true;

    // Listeners must not register or unregister from inside OnPause or OnResume, because changing
    // the list during foreach throws InvalidOperationException.
    foreach (PausableComponent listener in this.m_ListenersList)
    {
      if (listener != null)
      {
        listener.PauseBegin();
      }
    }
  }

  public void Resume()
  {
    if (!this.isPaused)
    {
      return;
    }

    foreach (PausableComponent listener in this.m_ListenersList)
    {
      if (listener != null)
      {
        listener.PauseEnd();
      }
    }

    // The flag is cleared only after every listener has resumed, and the scene objects restart
    // last.
    this.isPaused = false;
    this.OnPostResume();
  }

  public void RegisterListener(PausableComponent listenerObj)
  {
    this.m_ListenersList.Add(listenerObj);
  }

  public void UnregisterListener(PausableComponent listenerObj)
  {
    this.m_ListenersList.Remove(listenerObj);
  }

  // Auxiliary

  private void OnApplicationPause(bool paused)
  {
    if (paused)
    {
      // Saving the earlier state means a pause the game made itself stays in place when the app
      // comes back.
      this.m_IsPausedOnFocusLost = this.isPaused;
      this.Pause();
    }
    else
    {
      this.isPaused = this.m_IsPausedOnFocusLost;

      if (!this.isPaused)
      {
        this.Resume();
      }
    }
  }

  private void OnPrePause()
  {
    // Only the objects found at this moment are stopped and recorded, and these are the ones
    // OnPostResume later restarts.
    LandanoAnimatedSprite[] animatedSprites = Object.FindObjectsOfType(typeof(LandanoAnimatedSprite)) as LandanoAnimatedSprite[];

    foreach (LandanoAnimatedSprite animatedSprite in animatedSprites)
    {
      if (animatedSprite.IsPlaying)
      {
        animatedSprite.Pause();
        this.m_AnimatedSpritesPlaying.Add(animatedSprite);
      }
    }

    Animation[] animations = Object.FindObjectsOfType(typeof(Animation)) as Animation[];

    foreach (Animation animation in animations)
    {
      if (animation.isPlaying)
      {
        // The component is disabled instead of stopped, so re-enabling it lets playback continue.
        animation.enabled = false;
        this.m_AnimationsPlaying.Add(animation);
      }
    }

    iTween[] tweens = Object.FindObjectsOfType(typeof(iTween)) as iTween[];

    foreach (iTween tween in tweens)
    {
      if (tween.isRunning)
      {
        iTween.Pause(tween.gameObject);
        this.m_TweensPlaying.Add(tween);
      }
    }

    InterpolationAnimation[] interpolationAnimations = Object.FindObjectsOfType(typeof(InterpolationAnimation)) as InterpolationAnimation[];

    foreach (InterpolationAnimation interpolationAnimation in interpolationAnimations)
    {
      // One already paused by the game is left out, so Resume does not unpause it.
      if (!interpolationAnimation.IsPaused)
      {
        interpolationAnimation.Pause(true);
        this.m_InterpolationAnimationsPlaying.Add(interpolationAnimation);
      }
    }

    AudioManager.Instance.PauseSFX();
    AudioManager.Instance.PauseAllLoopingSFX();
  }

  private void OnPostResume()
  {
    foreach (LandanoAnimatedSprite animatedSprite in this.m_AnimatedSpritesPlaying)
    {
      // A Unity object destroyed during the pause compares equal to null, so it is skipped here
      // rather than resumed.
      if (animatedSprite != null)
      {
        animatedSprite.Resume();
      }
    }

    this.m_AnimatedSpritesPlaying.Clear();

    foreach (Animation animation in this.m_AnimationsPlaying)
    {
      if (animation != null)
      {
        animation.enabled = true;
      }
    }

    this.m_AnimationsPlaying.Clear();

    foreach (iTween tween in this.m_TweensPlaying)
    {
      if (tween != null)
      {
        iTween.Resume(tween.gameObject);
      }
    }

    this.m_TweensPlaying.Clear();

    foreach (InterpolationAnimation interpolationAnimation in this.m_InterpolationAnimationsPlaying)
    {
      if (interpolationAnimation != null)
      {
        interpolationAnimation.Pause(false);
      }
    }

    this.m_InterpolationAnimationsPlaying.Clear();

    // This check keeps Resume from creating an AudioManager that was not already there.
    if (!AudioManager.IsInstanceNull)
    {
      AudioManager.Instance.ResumeSFX();
      AudioManager.Instance.PlayAllLoopingSFX();
      AudioManager.Instance.ResumeVOSFX();
    }
  }
}
