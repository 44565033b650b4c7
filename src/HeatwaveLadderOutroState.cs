/*
 * Drives the truck out of view. OnBegin sets idle as the next state, disables touches, stops the
 * context's sounds and calls ExitScene. ExitScene plays the fast rolling clip and eases the
 * context object to the hide anchor over one second. iTween then calls IsHidden by name, which
 * returns the truck to its idle clip, tells the context it is hidden and finishes the state.
 */
using UnityEngine;
using System.Collections;

public class HeatwaveLadderOutroState : HeatwaveLadderState
{
    protected const string ANIMATION = "RollingFast";

    [SerializeField]
    protected Transform m_HidePositonAnchor;
    public HeatwaveLadderOutroState()
    : base()
    {
    }

    public override void OnBegin() {
        base.OnBegin();
        NextStateID = eHeatwaveLadderStateId.IDLE_STATE;
        MinigameController.Instance.DisableTouches();
        m_HeatwaveLadderContext.StopAllSFX();
        ExitScene();
    }

    public virtual void ExitScene() {
        m_HeatwaveLadderContext.Truck.Play(ANIMATION);
        if (m_HidePositonAnchor != null) {
            Hashtable __hash = new Hashtable();
            __hash.Add("position",m_HidePositonAnchor.position);
            __hash.Add("time",1f);
            // easeInQuad starts slowly and speeds up, unlike the linear entrance tween.
            __hash.Add("easetype",iTween.EaseType.easeInQuad);
            __hash.Add("oncompletetarget",gameObject);
            __hash.Add("oncomplete","IsHidden");
            iTween.MoveTo(m_HeatwaveLadderContext.gameObject,__hash);
        }
    }

    public virtual void IsHidden() {
        m_HeatwaveLadderContext.Truck.Play("IdleAnimCycle");
        m_HeatwaveLadderContext.IsHidden();
        m_IsDone = true;
    }
}
