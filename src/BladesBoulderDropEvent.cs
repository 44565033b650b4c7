/*
 * Carries the boulder into the scene, releases it, then carries the empty container back out.
 * StartEvent puts the hidden container at the start anchor and tweens it linearly to the drop
 * anchor. iTween then calls OnDropZoneReached by name on this object. That method puts the boulder
 * into its dropping state, reparents it and sends the container to the end anchor, after which
 * this whole object deactivates. Each leg lasts m_AnimDuration, so the default gives 2 s in and 2
 * s out.
 */
using System.Collections;
using UnityEngine;

public class BladesBoulderDropEvent : MonoBehaviour
{
    [SerializeField]
    protected GameObject m_AnimContainer;
    [SerializeField]
    protected Transform m_StartAnchor;
    [SerializeField]
    protected Transform m_DropAnchor;
    [SerializeField]
    protected Transform m_EndAnchor;
    [SerializeField]
    protected BoulderSonar m_Boulder;
    [SerializeField]
    protected float m_AnimDuration = 2.0f;

    public void Awake()
    {
        m_AnimContainer.SetActive(false);
    }

    public void StartEvent()
    {
        m_AnimContainer.transform.position = m_StartAnchor.position;
        m_AnimContainer.SetActive(true);

        Hashtable animArgs = new Hashtable();
        animArgs.Add("position", m_DropAnchor.position);
        animArgs.Add("time", m_AnimDuration);
        animArgs.Add("easetype", iTween.EaseType.linear);
        animArgs.Add("oncompletetarget", gameObject);
        // iTween finds the completion callbacks by method name, so renaming OnDropZoneReached or
        // OnMovedOutOfScene silently breaks the sequence.
        animArgs.Add("oncomplete", "OnDropZoneReached");

        iTween.MoveTo(m_AnimContainer, animArgs);
    }

    private void OnDropZoneReached()
    {
        UnhookBoulder();
    }

    private void UnhookBoulder()
    {
        m_Boulder.SetCurrentState(BoulderSonarStateId.DROPPING_STATE);
        // Reparenting takes the boulder off the container, so it stays where it was dropped
        // instead of riding the container out of the scene.
        m_Boulder.transform.parent = MinigameController.Instance.transform;
        MoveOutOfScene();
    }

    private void MoveOutOfScene()
    {
        Hashtable animArgs = new Hashtable();
        animArgs.Add("position", m_EndAnchor.position);
        animArgs.Add("time", m_AnimDuration);
        animArgs.Add("easetype", iTween.EaseType.linear);
        animArgs.Add("oncompletetarget", gameObject);
        animArgs.Add("oncomplete", "OnMovedOutOfScene");

        iTween.MoveTo(m_AnimContainer, animArgs);
    }

    private void OnMovedOutOfScene()
    {
        gameObject.SetActive(false);
    }
}
