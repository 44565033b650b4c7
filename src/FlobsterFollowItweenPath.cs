/*
 * Moves a flobster along an iTween path while a separate look target runs the same path ahead of
 * it. StartBehaviour starts the look target moving at once, but starts the flobster's own movement
 * only when a 1-second delay timer fires, so the target leads by that delay. On each movement
 * update the flobster turns toward the target and switches between its back and front fly
 * animations depending on whether the target is above or below it.
 */
using UnityEngine;
using System.Collections;

public class FlobsterFollowItweenPath : FollowItweenPath
{
    protected const string FLY_ANIMATION_NAME = "FloatingCycle";

    #region Variables

    [SerializeField]
    protected FlobsterContext m_FlobsterContext;

    [SerializeField]
    protected Transform m_LookTarget;

    /// <summary>
    /// This is null until the first rotation, so the first update always activates one side. After
    /// that, it stops the animations from restarting on every frame.
    /// </summary>
    protected Animation m_LastAnimationShown;

    protected Timer m_DelayTimer = new Timer(1f);

    #endregion

    #region FollowItweenPath implementation

    public override void StartBehaviour()
    {
        // Sets the flag directly instead of calling the base, because the base StartBehaviour
        // would start the movement at once, without the delay. The normal state only calls
        // UpdateBehaviour, and so ticks the delay timer, while this flag is true.
        m_IsEnable = true;

        // Delay a little bit
        m_DelayTimer.m_OnDone = StartMovement;
        m_DelayTimer.Start();

        // Start moving the target
        StartTargetMovement();
    }

    public override void UpdateBehaviour()
    {
        // Call base method
        base.UpdateBehaviour();

        m_DelayTimer.Update();
    }

    public override void StopBehaviour()
    {
        // Call base method
        base.StopBehaviour();

        // Rebuilds the name used in StartTargetMovement, so the looping look-target tween ends
        // together with the behaviour.
        iTween.StopByName("LookTarget" + m_Path.pathName);
    }

    protected virtual void StartTargetMovement()
    {
        // Set to first node
        m_LookTarget.position = m_Path.nodes[0];

        // Move the target according to the path
        Hashtable iTweenArgs = new Hashtable();

        iTweenArgs.Add("name", "LookTarget" + m_Path.pathName);
        iTweenArgs.Add("path", m_Path.nodes.ToArray());
        iTweenArgs.Add("speed", m_MovementSpeed);
        iTweenArgs.Add("easetype", iTween.EaseType.linear);
        iTweenArgs.Add("oncomplete", "StartTargetMovement");
        iTweenArgs.Add("oncompletetarget", this.gameObject);

        iTween.MoveTo(m_LookTarget.gameObject, iTweenArgs);
    }

    protected override void OnMovementUpdate()
    {
        // Call base method
        base.OnMovementUpdate();

        RotateTowardTarget();
    }
    #endregion

    #region Publics and Internals
    protected virtual void RotateTowardTarget()
    {
        Vector3 targetDir = (m_LookTarget.position - transform.position).normalized;
        transform.right = targetDir;

        // When going up
        if (m_LookTarget.position.y >= transform.position.y)
        {
            // If animation not already shown
            if (m_LastAnimationShown == null || m_LastAnimationShown == m_FlobsterContext.FrontAnimation)
            {
                m_FlobsterContext.BackAnimation.gameObject.SetActive(true);
                m_FlobsterContext.BackAnimation.Play(FLY_ANIMATION_NAME);
                m_FlobsterContext.FrontAnimation.gameObject.SetActive(false);

                m_LastAnimationShown = m_FlobsterContext.BackAnimation;
            }
        }
        // When going down
        else
        {
            // If animation not already shown
            if (m_LastAnimationShown == null || m_LastAnimationShown == m_FlobsterContext.BackAnimation)
            {
                m_FlobsterContext.BackAnimation.gameObject.SetActive(false);
                m_FlobsterContext.FrontAnimation.gameObject.SetActive(true);
                m_FlobsterContext.FrontAnimation.Play(FLY_ANIMATION_NAME);

                m_LastAnimationShown = m_FlobsterContext.FrontAnimation;
            }
        }
    }
    #endregion
}
