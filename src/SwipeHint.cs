/*
 * Animates a hand swiping between two fixed world positions as a repeating hint. PlayUp or
 * PlayDown shows the hand at one end and starts a linear iTween move named Swipe. On completion a
 * pause-aware timer waits and then calls the same Play method, so the hint repeats in one
 * direction until Stop halts the timer, stops the tween by name and hides the hand.
 */
using UnityEngine;
using System.Collections;

public class SwipeHint : MonoBehaviour
{
    #region Properties

	protected const float TIME_BETWEEN_SWIPE = 0.25f;

	protected float MOVEMENT_TIME = 0.3f;

    protected Vector3 TOP_POSITION = new Vector3(0.0f, 250.0f, 0.0f);

    protected Vector3 BOTTOM_POSITION = new Vector3(0.0f, -250.0f, 0.0f);

    [SerializeField]
    protected GameObject m_Hand;

    [SerializeField]
    protected TrailRenderer m_TrailRenderer;

	/// <summary>
	/// One cycle takes 0.3 seconds of movement plus this 0.25-second gap, 0.55 seconds in all.
	/// </summary>
	protected Timer m_Timer = new Timer(TIME_BETWEEN_SWIPE);

	#endregion

	#region Methods

	protected virtual void Awake()
	{
		m_Hand.SetActive(false);
		m_Timer.IsHandlingPauseManager = true;
	}

	/// <summary>
	/// The timer only advances here, so the gap and the repeat need this component to be updating.
	/// </summary>
	protected virtual void Update()
	{
		m_Timer.Update();
	}

	public virtual void PlayUp()
	{
		m_Hand.SetActive(true);
        m_TrailRenderer.Reset(this);
        m_Hand.transform.position = BOTTOM_POSITION;

		Hashtable itweenParams = new Hashtable();
		itweenParams.Add("name", "Swipe");
        itweenParams.Add("position", TOP_POSITION);
		itweenParams.Add("time", MOVEMENT_TIME);
		itweenParams.Add("easetype", iTween.EaseType.linear);
		itweenParams.Add("oncomplete", "OnSwipeUpDone");
		itweenParams.Add("oncompletetarget", gameObject);
		iTween.MoveTo(m_Hand, itweenParams);
	}

    public virtual void PlayDown()
	{
		m_Hand.SetActive(true);
        m_TrailRenderer.Reset(this);
        m_Hand.transform.position = TOP_POSITION;

		Hashtable itweenParams = new Hashtable();
		itweenParams.Add("name", "Swipe");
        itweenParams.Add("position", BOTTOM_POSITION);
        itweenParams.Add("time", MOVEMENT_TIME);
		itweenParams.Add("easetype", iTween.EaseType.linear);
		itweenParams.Add("oncomplete", "OnSwipeDownDone");
		itweenParams.Add("oncompletetarget", gameObject);
		iTween.MoveTo(m_Hand, itweenParams);
	}

    public virtual void Stop()
	{
		m_Timer.Stop();
		iTween.StopByName("Swipe");
		m_Hand.SetActive(false);        
	}

	protected virtual void OnSwipeUpDone()
	{
		m_Timer.m_OnDone = PlayUp;
		m_Timer.Start();
	}

    protected virtual void OnSwipeDownDone()
	{
		m_Timer.m_OnDone = PlayDown;
		m_Timer.Start();
	}

	#endregion
}
