/*
 * Morbot outro. In a final-boss mission, or when the minigame view forces one, a boulder follows
 * an iTween path with the camera on it. Otherwise a delay timer of DELAY_TIME takes its place.
 * Both paths end in OnBoulderMovementDone, which hides the boulder and only then issues the GOTO
 * move.
 */
using UnityEngine;
using System.Collections;

public class HelicopterOutroMorbotState : HelicopterOutroState {

	[SerializeField]
	protected GameObject m_Boulder;
	[SerializeField]
	protected iTweenPath m_Path;

	protected const float MOVEMENT_SPEED = 1111f;
    private Timer m_DelayTimer = new Timer(DELAY_TIME);
    private const float DELAY_TIME = 2f;

	protected override void Awake ()
	{
		base.Awake ();
		if (m_Boulder != null) {
			m_Boulder.SetActive (false);
		}
	}

	public override void OnBegin()
	{
		base.OnBegin ();
        if (Singleton<MissionManager>.Instance.CurrentMission.IsFinalBoss || MorbotsMinigameView.IsForcingFinalBoss)
		{
            StartBoulderMovement();
			MiniGameCameraHandler.Instance.Follow(m_Boulder, float.MaxValue);
            
        }
        else
        {
            m_DelayTimer.IsHandlingPauseManager = true;
            m_DelayTimer.m_OnDone = OnBoulderMovementDone;
            m_DelayTimer.Start();
        }
	}

    public override void UpdateState()
    {
        base.UpdateState();
        m_DelayTimer.Update();
	}

	/// <summary>
	/// Left empty so that the MoveHelicopter call in the base OnBegin does nothing, and the move
	/// waits for OnBoulderMovementDone.
	/// </summary>
	protected override void MoveHelicopter ()
	{
	}
	
	protected virtual void StartBoulderMovement ()
	{
		m_Boulder.SetActive (true);
		// The path needs at least one node, and the boulder starts exactly on the first one.
		m_Boulder.transform.position = m_Path.nodes[0];
		Hashtable hash = new Hashtable ();
		hash.Add ("path", m_Path.nodes.ToArray ());
		hash.Add ("speed", MOVEMENT_SPEED);
		hash.Add ("easetype", iTween.EaseType.linear);
		hash.Add ("oncomplete", "OnBoulderMovementDone");
		hash.Add ("oncompletetarget", gameObject);
		iTween.MoveTo (m_Boulder.gameObject, hash);
	}

	protected virtual void OnBoulderMovementDone ()
	{
		if (m_Boulder != null) {
			m_Boulder.SetActive (false);
		}
		// Putting the anchor at the helicopter makes the GOTO target its current x and y, so the
		// helicopter stays where it is.
		m_TargetAnchor.position = m_HelicopterContext.transform.position;
		base.MoveHelicopter ();
	}
}
