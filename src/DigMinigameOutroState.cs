/*
 * Dig-minigame outro state. It moves the camera to an anchor, then lets a child IOutroController
 * play its outro and the jingle first. It runs the base outro only when that outro reports it is
 * done. Without such a child, it runs the base outro at once.
 */
using UnityEngine;

using AppEvents;

public class DigMinigameOutroState : MinigameOutroState
{
    protected const float CAMERA_MAX_SPEED = 400.0f;
    [SerializeField]
    protected Transform m_CameraAnchor;

    private IOutroController m_OutroController;

    //***********************************************************
    // MinigameOutroState overrides
    //***********************************************************

    public override void OnBegin()
    {
        MiniGameCameraHandler.Instance.MoveTo(m_CameraAnchor.position, CAMERA_MAX_SPEED);

        // Searches this object and its children for the first component that implements
        // IOutroController.
        m_OutroController = GetComponentInChildren<IOutroController>();
        if (m_OutroController != null)
        {
            // OnOutroDone is passed as the callback, so the base OnBegin runs later.
            m_OutroController.TriggerOutro(OnOutroDone);
            MinigameController.PlayOutroJingle();
        }
        else
        {
            base.OnBegin();
        }
    }

    //***********************************************************
    // CustomFunctions
    //***********************************************************
    protected virtual void OnOutroDone()
    {
        // Make sure we are calling OnBegin on the base class and not itself!
        base.OnBegin();
    }
}
