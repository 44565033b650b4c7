/*
 * Drops the boulder in when the state begins. iTween moves the boulder to the drop target over 0.5
 * s, and in the same time and easing it scales and moves the detached shadow to its final pose. A
 * 0.3 s timer, ticked in Update, starts the Smash clip at double speed. When the boulder's move
 * completes, iTween calls OnDropZoneReached on this object, which plays dust, shakes the camera
 * and starts the controller's initial reveal. The next state is set to idle.
 */
using System.Collections;
using UnityEngine;

public class BoulderSonarDropState : BoulderSonarState
{
    private const string SMASH_ANIM_NAME = "Smash";

    [SerializeField]
    private Transform m_DropTarget = null;

    [SerializeField]
    private ParticleSystem m_DustParticle = null;

    [SerializeField]
    protected GameObject m_BoulderShadow = null;

    [SerializeField]
    protected Transform m_FinalShadowPosition = null;

    [SerializeField]
    protected Vector3 m_FinalBoulderShadowScale = Vector3.one;

    private Timer m_DropTimer = new Timer(0);

    protected void Update()
    {
        m_DropTimer.Update();
    }

    public override void OnBegin()
    {
        m_NextStateID = BoulderSonarStateId.IDLE_STATE;
        m_DropTimer.IsHandlingPauseManager = true;
        m_DropTimer.m_OnDone = OnTimerDone;

        // Assign the shadow to avoid to be child of the boulder
        if (m_BoulderShadow != null)
        {
            m_BoulderShadow.transform.parent = MinigameController.Instance.transform;
        }

        base.OnBegin();
        // The 0.3 s delay ends before the 0.5 s fall does, so the smash clip starts while the
        // boulder is still moving.
        m_DropTimer.Start(0.3f);

        // Seek to drop zone
        Hashtable param = new Hashtable();
        {
            param.Add("position", m_DropTarget.position);
            param.Add("time", 0.5f);
            param.Add("easetype", iTween.EaseType.easeInQuad);
            // The completion message goes to this state's object, not the boulder's. iTween finds
            // the method by the name on the next line, so OnDropZoneReached must keep that name.
            param.Add("oncompletetarget", gameObject);
            param.Add("oncomplete", "OnDropZoneReached");
        }

        iTween.MoveTo(m_BoulderSonar.gameObject, param);

        Hashtable param2 = new Hashtable();
        {
            param2.Add("scale", m_FinalBoulderShadowScale);
            param2.Add("time", 0.5f);
            param2.Add("easetype", iTween.EaseType.easeInQuad);
        }

        iTween.ScaleTo(m_BoulderShadow.gameObject, param2);

        Hashtable param3 = new Hashtable();
        {
            param3.Add("position", m_FinalShadowPosition.position);
            param3.Add("time", 0.5f);
            param3.Add("easetype", iTween.EaseType.easeInQuad);
        }

        iTween.MoveTo(m_BoulderShadow.gameObject, param3);
    }

    private void OnDropZoneReached()
    {
        if (m_DustParticle != null)
        {
            m_DustParticle.Play();
        }

        if (MiniGameCameraHandler.Instance != null)
        {
            MiniGameCameraHandler.Instance.ShakeCamera(0.5f, 6f, false, null);       
        }

        ( MinigameController.Instance as BoulderSonarController ).PlayInitialReveal(false);
    }

    private void OnTimerDone()
    {
        // At speed 2 the clip's finish timer lasts half the clip length, as computed in
        // BoulderSonar.PlayAnimation.
        m_BoulderSonar.PlayAnimation( SMASH_ANIM_NAME, 2f );
    }
}
