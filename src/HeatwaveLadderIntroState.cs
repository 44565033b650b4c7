/*
 * Drives the truck into view. OnBegin sets idle as the next state and calls EnterScene, which
 * plays a backing-up sound, runs the slow rolling clip in reverse and tweens the context object to
 * the show anchor over one second. When the tween ends, iTween calls IsShown by name on this
 * object. IsShown switches the truck to its idle clip, tells the context it is shown, finishes the
 * state and enables touch on the context.
 */
using UnityEngine;
using System.Collections;

public class HeatwaveLadderIntroState : HeatwaveLadderState
{
    protected const string ANIMATION = "RollingSlow";
    
    [SerializeField]
    protected Transform m_ShowPositonAnchor;
    
    public HeatwaveLadderIntroState()
    : base()
    {
    }

    public override void OnBegin() {
        base.OnBegin();
        NextStateID = eHeatwaveLadderStateId.IDLE_STATE;
        EnterScene();
    }

    public virtual void EnterScene() {
        float __audioRollout = AudioManager.Instance.FindSFX("TRBGRH_HS_HWBackingUp").length;
        AudioManager.Instance.PlaySFX("TRBGRH_HS_HWBackingUp",false,0f,1f);
        // Starting at the clip's length with speed -1 makes the clip play backwards, from its last
        // frame to its first.
        m_HeatwaveLadderContext.Truck[ANIMATION].time = m_HeatwaveLadderContext.Truck[ANIMATION].length;
        m_HeatwaveLadderContext.Truck[ANIMATION].speed = - 1f;
        m_HeatwaveLadderContext.Truck.Play(ANIMATION);
        if (m_ShowPositonAnchor != null) {
            Hashtable __hash = new Hashtable();
            __hash.Add("position",m_ShowPositonAnchor.position);
            __hash.Add("time",1f);
            __hash.Add("easetype",iTween.EaseType.linear);
            __hash.Add("oncompletetarget",gameObject);
            // This string must match the IsShown method name, because iTween looks the method up
            // on the target object.
            __hash.Add("oncomplete","IsShown");
            iTween.MoveTo(m_HeatwaveLadderContext.gameObject,__hash);
        }
    }

    public virtual void IsShown() {
        m_HeatwaveLadderContext.Truck.Play("IdleAnimCycle");
        m_HeatwaveLadderContext.IsShown();
        m_IsDone = true;
        m_HeatwaveLadderContext.InitTouch();
    }
}
