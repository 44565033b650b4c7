/*
 * Runs a boulder character as a state machine on top of CommonContext. Init enters the idle state,
 * and Smash and OnVictory switch to other states. States call PlayAnimation, which plays a named
 * clip and, for non-looping clips, starts a timer that lasts as long as the clip. When that timer
 * finishes, OnAnimationDone passes the stored clip name to the current state's
 * OnAnimationFinished. The timer is ticked from Update.
 */
using UnityEngine;

public class BoulderSonar : CommonContext
{
    [SerializeField]
    protected Animation            m_BoulderAnimation              = null;

    public float SmashFistsHitGroundTime
    {
        get
        {
            // The explicit cast throws if the state registered under SMASHING_STATE is not a
            // BoulderSonarSmashState, and a null result fails on the next line.
            BoulderSonarSmashState state = (BoulderSonarSmashState)GetState(BoulderSonarStateId.SMASHING_STATE);
            return state.FistsHitGroundTime;
        }
    }

    public Animation BoulderAnimation
    {
        get { return m_BoulderAnimation; }
    }

    protected string m_CurrentAnimation             = null;
    protected Timer m_AnimationTimer                = new Timer(0f);

    protected override void Awake()
    {
        base.Awake();
        m_AnimationTimer.IsHandlingPauseManager = true;
        m_AnimationTimer.m_OnDone = OnAnimationDone;
    }

    protected override void Update()
    {
        base.Update();
        m_AnimationTimer.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if( m_AnimationTimer != null )
        {
            m_AnimationTimer.Stop();
            m_AnimationTimer = null;
        }

    }

    public override void Init()
    {
        base.Init();
        SetCurrentState(BoulderSonarStateId.IDLE_STATE);
    }

    public virtual void PlayAnimation( string clipName, float animationSpeed = 1f )
    {
        AnimationClip clip = m_BoulderAnimation.GetClip( clipName );
        // An unknown clip name changes nothing, and m_CurrentAnimation keeps the previous clip
        // name.
        if( clip != null )
        {
            m_CurrentAnimation = clipName;
            // Looping clips start no timer, so they never reach OnAnimationFinished.
            if (clip.wrapMode != WrapMode.Loop)
            {
                // The timer lasts for the playback time at this speed; for example, a 2 s clip at
                // speed 2 starts a 1 s timer.
                m_AnimationTimer.Start(clip.length / animationSpeed);
            }
            m_BoulderAnimation.Play( clipName );
            m_BoulderAnimation[clipName].speed = animationSpeed;
        }
    }    

    public virtual void Smash()
    {
        SetCurrentState( BoulderSonarStateId.SMASHING_STATE );
    }

    public virtual void OnVictory()
    {
        SetCurrentState( BoulderSonarStateId.VICTORY_STATE );
    }

    protected virtual void OnAnimationDone()
    {
        if (m_CurrentState != null)
        {
            ( m_CurrentState as BoulderSonarState ).OnAnimationFinished(m_CurrentAnimation);
        }
    }
}
