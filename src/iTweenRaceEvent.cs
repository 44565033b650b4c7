/*
 * Race event that plays an optional clip when started. It shows a hidden container at the start
 * anchor and tweens it linearly to the end anchor over m_AnimDuration seconds.
 */
using UnityEngine;
using System.Collections;

public class iTweenRaceEvent : RaceEvent
{	
	[SerializeField] protected GameObject m_AnimContainer;
	[SerializeField] protected Transform m_StartAnchor;
	[SerializeField] protected Transform m_EndAnchor;
    [SerializeField] protected AudioClip m_Clip;

    [SerializeField] protected float m_AnimDuration = 2f;

	public void Awake()
	{
		// The container stays hidden until StartEvent places and shows it.
		m_AnimContainer.SetActive(false);	
	}

	public override void StartEvent ()
	{
        base.StartEvent();

        if(m_Clip != null)
        {
            AudioManager.Instance.PlaySFX(m_Clip);
        }

		m_AnimContainer.transform.position = m_StartAnchor.position;
		m_AnimContainer.SetActive(true);

		Hashtable args = new Hashtable();
		// iTween accepts the Transform here and moves the container to its position.
		args.Add("position", m_EndAnchor);
		args.Add("time", m_AnimDuration);
		args.Add("easetype", iTween.EaseType.linear);

		iTween.MoveTo(m_AnimContainer, args);
	}

}
