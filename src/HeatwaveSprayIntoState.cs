/*
 * Intro state that plays the robot's entry clip while moving it to the show anchor, then tells
 * SprayController and marks itself done, handing over to the idle state. The clip length is read
 * once in Awake and sets both the timer and the move.
 */
using UnityEngine;

public class HeatwaveSprayIntoState : HeatwaveSprayState
{
    protected float m_ClipTime;
    protected Timer m_ClipTimer = new Timer(0, false);

    protected override void Awake()
    {
        base.Awake();

        NextStateID = eHeatwaveSprayStateId.IDLE_STATE;
        m_ClipTime = m_HeatwaveSprayContext.HeatwaveAnimation.GetClip(m_Animation).length;
        m_ClipTimer.m_OnDone = OnAnimationDone;
    }


    public override void UpdateState()
    {
        base.UpdateState();

        m_ClipTimer.Update();
    }

    public override void OnBegin()
    {
        base.OnBegin();

        PlayStartAnimation();
    }

    public virtual void PlayStartAnimation()
    {
        m_HeatwaveSprayContext.HeatwaveAnimation.Play(m_Animation);
        m_ClipTimer.Start(m_ClipTime);

        // move
        System.Collections.Hashtable args = new System.Collections.Hashtable();
        args.Add("position", m_HeatwaveSprayContext.ShowPositonAnchor.position);
        // The move ends one second before the clip does, e.g. a 3 s clip gives a 2 s linear move.
        args.Add("time", m_ClipTime - 1.0f);
        args.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(m_HeatwaveSprayContext.HeatwaveAnimation.gameObject, args);
    }

    public virtual void OnAnimationDone()
    {
        (MinigameController.Instance as SprayController).OnIntroRobotAnimationDone();

        IsDone = true;
    }
}
