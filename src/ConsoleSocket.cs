/*
 * Plays the completion sequence for a console socket. StartCompletionSequence stores the callback,
 * applies the disaster type, then moves and scales the socket to the scale-up anchor. On arrival
 * it flips through BaseSocket.Rotate. At the flat midpoint of the flip it marks itself completed,
 * so the gold face appears while hidden edge-on. OnRotationDone then tweens it back to the
 * position and scale saved before the sequence, and OnConsoleSocketRevealed plays the particles
 * and fires the stored callback once.
 */
using UnityEngine;
using System.Collections;

public class ConsoleSocket : BaseSocket {
	#region MEMBERS
	[SerializeField]
	protected Transform m_ScaleUpAnchor;

	/// <summary>
	/// Saved together with m_InitialPosition in ScaleToUpAnchor, so the return tween restores the
	/// pre-sequence pose.
	/// </summary>
	protected Vector3 m_ScaleBeforeComplete;

	[SerializeField]
	protected LandanoSprite m_SocketIcon;

    [SerializeField]
    private ParticleSystem m_OnSealedParticles;

	/// <summary>
	/// Cleared after it is called, so each sequence notifies its caller at most once.
	/// </summary>
	protected System.Action m_OnRevealCompleted;

	protected Vector3 m_InitialPosition = Vector3.zero;
	#endregion // MEMBERS

	#region BADGE_STATUS
	protected const string EMPTY_SOCKET_ICON	= "";
	#endregion // BADGE_STATUS
	#region ANIMATION
	/// <summary>
	/// This 0.3s duration is used for both the move out to the scale-up anchor and the move back.
	/// </summary>
	protected const float MOVE_TO_VISIBLE_ANCHOR_TIME		= 0.3f;
	#endregion // ANIMATION
	#region REWARD_SEQUENCE
	public virtual void StartCompletionSequence(	GameEnums.eDisasterType disasterType,
													System.Action OnRevealDone)
	{
		m_OnRevealCompleted = OnRevealDone;
		SetDisasterType(disasterType);

		ScaleToUpAnchor();
	}
	protected virtual void ScaleToUpAnchor()
	{
		// Captured before any tween starts, because OnRotationDone returns to these values.
		m_ScaleBeforeComplete = transform.localScale;

		m_InitialPosition = transform.position;

		Hashtable moveHashtable	= new Hashtable();
		moveHashtable.Add("position", 		m_ScaleUpAnchor.position);
		moveHashtable.Add("time",			MOVE_TO_VISIBLE_ANCHOR_TIME);
		moveHashtable.Add("easetype",		iTween.EaseType.easeInQuad);
		moveHashtable.Add("oncompletetarget",	gameObject);
		moveHashtable.Add("oncomplete",		"OnScaleToUpAnchor");
		iTween.MoveTo(gameObject, moveHashtable);

		if (transform.localScale != m_ScaleUpAnchor.localScale)
		{
			Hashtable toScale = new Hashtable();
			toScale.Add ("scale",			m_ScaleUpAnchor.localScale);
			toScale.Add ("time",			MOVE_TO_VISIBLE_ANCHOR_TIME);
			toScale.Add ("easetype",		iTween.EaseType.easeInQuad);
			toScale.Add ("islocal",			true);
			iTween.ScaleTo(gameObject,		toScale);
		}

		AudioManager.Instance.PlaySFX("TRBGRH_PO_SocketRotates");
	}
	protected virtual void OnScaleToUpAnchor()
	{
		// Waits 0.1s before the flip begins.
		Rotate(0.1f);
	}
	protected override void OnRotationDone()
	{
		Hashtable moveHashtable	= new Hashtable();
		moveHashtable.Add("position", 		m_InitialPosition);
		moveHashtable.Add("delay",			0.1f);
		moveHashtable.Add("time",			MOVE_TO_VISIBLE_ANCHOR_TIME);
		moveHashtable.Add("easetype",		iTween.EaseType.easeInQuad);
		moveHashtable.Add("oncompletetarget",	gameObject);
		moveHashtable.Add("oncomplete",		"OnConsoleSocketRevealed");
		iTween.MoveTo(gameObject, moveHashtable);

		// A scale tween is added only if the scale differs from the saved one; it shares the
		// move's 0.1s delay and 0.3s duration.
		if (transform.localScale != m_ScaleBeforeComplete)
		{
			Hashtable toScale = new Hashtable();
			toScale.Add ("scale",			m_ScaleBeforeComplete);
			toScale.Add ("delay",			0.1f);
			toScale.Add ("time",			MOVE_TO_VISIBLE_ANCHOR_TIME);
			toScale.Add ("easetype",		iTween.EaseType.easeInQuad);
			toScale.Add ("islocal",			true);
			iTween.ScaleTo(gameObject,		toScale);
		}
	}

	protected virtual void OnConsoleSocketRevealed()
	{
        // The particle system is optional.
        if (m_OnSealedParticles != null)
        {
            m_OnSealedParticles.Play();
        }

		if (m_OnRevealCompleted != null)
		{
			m_OnRevealCompleted();
			m_OnRevealCompleted = null;
		}
	}
	protected override void OnShowScaleDownDone()
	{
		// Marking completion here swaps silver for gold while the x scale is zero, so the change
		// is never seen mid-flip.
		IsCompleted = true;
		base.OnShowScaleDownDone();
	}
	#endregion // REWARD_SEQUENCE

	#region BADGE_STATUS
	protected override void ChangeBadgeStatus(bool isCompleted)
	{
		base.ChangeBadgeStatus(isCompleted);
		// The socket icon hides once the gold badge is shown.
		m_SocketIcon.gameObject.SetActive(!isCompleted);
	}
	#endregion //BADGE_STATUS
}
