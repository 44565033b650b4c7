/*
 * Base for morbot states, each with optional start, loop and end clips. Entry plays the start clip
 * and, when its timer ends, the loop clip. Exit plays the end clip, and only when that timer ends
 * does it set m_IsDone and run CommonState's OnEnd. With no Animation component or an empty clip
 * id, the matching callback runs at once, so a state with no end clip finishes inside OnEnd. The
 * animation timer advances only in UpdateState.
 */
using UnityEngine;

public class MorbotState : CommonState
{
  //------------------------------------------------------------------------
  public delegate void OnAnimationDone();

  //------------------------------------------------------------------------
  [TypeSafeEnum( typeof(eMorbotStateId) )]    public string              m_MorbotStateId;

  protected MorbotContext                     m_Morbot;

  [SerializeField]    protected string        m_StartAnimationClipId;
  [SerializeField]    protected string        m_LoopingAnimationClipId;
  [SerializeField]    protected string        m_EndAnimationClipId;

  /// <summary>
  /// Invoked by MorbotShootingState after its loop clip; MorbotState itself never calls it.
  /// </summary>
  public OnAnimationDone                      m_OnAnimationDone;
  protected Timer                             m_AnimationTimer = new Timer(0f);

  //------------------------------------------------------------------------
  protected virtual void Awake()
  {
    StateId = m_MorbotStateId;
  }

  //------------------------------------------------------------------------
  public override void AssignContext(Context context)
  {
    base.AssignContext(context);

    if (context is MorbotContext)
      m_Morbot = m_CurrentContext as MorbotContext;
  }

  //------------------------------------------------------------------------
  public override void UpdateState()
  {
    base.UpdateState();

    m_AnimationTimer.Update();
  }

  //------------------------------------------------------------------------
  public override void OnBegin()
  {
    base.OnBegin();

    PlayAnimation(m_StartAnimationClipId, OnStartAnimationDone);
  }

  //------------------------------------------------------------------------
  public override void OnEnd()
  {
    PlayAnimation(m_EndAnimationClipId, OnEndAnimationDone);
  }

  //------------------------------------------------------------------------
  public virtual void PlayAnimation( string animationClipId, Timer.OnDone onAnimationDone = null )
  {
    // Jouer cette animation //
    if (m_Morbot.Animation != null && !string.IsNullOrEmpty(animationClipId))
    {
      m_Morbot.SetVisible(true);

      // The timer waits the clip's stored length, so a 2 s clip calls onAnimationDone 2 s later
      // whatever its playback speed.
      float duration = m_Morbot.Animation.GetClip(animationClipId).length;
      m_Morbot.Animation.Play( animationClipId );

      // Démarrer le timer //
      m_AnimationTimer.Start( duration );
      // The callback is attached after Start and replaces any earlier one.
      m_AnimationTimer.m_OnDone = onAnimationDone;
    }
    // Si il n'y a pas d'animation, on appel la fonction directement //
    else
    {
      if( onAnimationDone != null )
        onAnimationDone();
    }
  }
  
  //------------------------------------------------------------------------
  protected virtual void OnStartAnimationDone()
  {
    m_AnimationTimer.m_OnDone = null;
    if (m_Morbot.Animation != null && !string.IsNullOrEmpty(m_LoopingAnimationClipId))
    {
      m_Morbot.SetVisible(true);
      // The loop clip gets no timer, so it plays until another clip replaces it.
      m_Morbot.Animation.Play(m_LoopingAnimationClipId);
    }
  }

  //------------------------------------------------------------------------
  protected virtual void OnEndAnimationDone()
  {
    m_AnimationTimer.m_OnDone = null;

    m_IsDone = true;
    // The state ends here rather than in OnEnd, so subclass code after base.OnEnd runs before the
    // state is done, unless there is no end clip.
    base.OnEnd();
  }
}
