/*
 * Drives the object along an iTween path in an endless loop. StartMovement snaps the object to the
 * first node and starts a named linear move whose completion calls StartMovement again.
 * StopBehaviour stops that tween by the same name, and OnMovementUpdate runs on each tween update
 * for subclasses to use.
 */
using UnityEngine;
using System.Collections;

public class FollowItweenPath : HookableObjectBehaviour
{
    protected const float MOVEMENT_SPEED = 500f;

    #region Variables
    [SerializeField]
    protected iTweenPath m_Path;

    [SerializeField]
    protected bool m_OrientToPath;

    [SerializeField]
    protected float m_MovementSpeed = MOVEMENT_SPEED;

    [SerializeField]
    protected float m_LookAhead = 0.01f;

    [SerializeField]
    protected float m_LookTime = 2f;

    #endregion

    #region HookableObjectBehaviour implementation

    public override void StartBehaviour()
    {
        // Call base method
        base.StartBehaviour();

        // Start moving this object
        StartMovement();
    }

    public override void StopBehaviour()
    {
        // Call base method
        base.StopBehaviour();

        iTween.StopByName(gameObject.name + m_Path.pathName);
    }

    protected virtual void StartMovement()
    {
        // Set the position to the first node
        transform.position = m_Path.nodes[0];

        // Move the object according to the path
        Hashtable iTweenArgs = new Hashtable();

        // StopBehaviour rebuilds exactly this name (object name plus path name) to stop the tween.
        iTweenArgs.Add("name", gameObject.name + m_Path.pathName);
        iTweenArgs.Add("path", m_Path.nodes.ToArray());
        iTweenArgs.Add("speed", m_MovementSpeed);
        iTweenArgs.Add("easetype", iTween.EaseType.linear);

        // iTween calls these methods by their string names, so renaming either method breaks the
        // per-update hook or the loop.
        iTweenArgs.Add("onupdate", "OnMovementUpdate");
        iTweenArgs.Add("oncomplete", "StartMovement");
        iTweenArgs.Add("oncompletetarget", this.gameObject);

        // The orientation options are sent only when enabled; otherwise iTween's defaults apply.
        if (m_OrientToPath)
        {
            iTweenArgs.Add("orienttopath", m_OrientToPath);
            iTweenArgs.Add("lookahead", m_LookAhead);
            iTweenArgs.Add("looktime", m_LookTime);
        }

        iTween.MoveTo(this.gameObject, iTweenArgs);
    }
    #endregion

    #region Event Handling

    protected virtual void OnMovementUpdate()
    {
        // Does nothing
    }
    #endregion
}
