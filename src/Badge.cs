/*
 * Drives one disaster badge between three anchor transforms with iTween, and plays its reveal and
 * reward sequence. Init places the badge at the start anchor. Show tweens it to the visible anchor
 * and fires m_OnBadgeShown on arrival. Hide tweens it to the end anchor and fires m_OnBadgeHidden.
 * Reveal starts a chain of iTween completion callbacks, each called by method name on this
 * GameObject: ScaleUpBeforeBounce, then ScaleDownBeforeBounce, then OnIconReachedSocket2, then
 * OnBounceDone, then OnRotationDone. From there the shared m_Timer delays Shine and then
 * OnBadgePayoffFinished. The anchors must be assigned before Init, and Update must run for either
 * timer to fire.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Extensions;

public class Badge : BaseSocket
{
	#region EVENTS
	public System.Action m_OnRevealEventCompleted;
	public System.Action m_OnBadgeShown;
	public System.Action m_OnBadgeHidden;
	#endregion // EVENTS

	#region MEMBERS
	protected Transform m_StartAnchor;
	protected Transform m_VisibleAnchor;
	protected Transform m_EndAnchor;

	[SerializeField]
	protected LandanoSprite m_SocketDisasterIcon;

	[SerializeField]
	protected LandanoAnimatedSprite m_ShineAnimation;

	/// <summary>
	/// Captured from the icon's local scale when Reveal starts, and used only to size the first
	/// reveal scale target.
	/// </summary>
	protected Vector3 m_IconInitialScale = Vector3.one;
	protected bool m_IsShown;
	#endregion // MEMBERS

	#region TIMER
	protected const float MOVE_TO_VISIBLE_ANCHOR_TIME = 0.5f;
	/// <summary>
	/// Shared by two reward steps. Each step sets m_OnDone before calling Start, so only one
	/// delayed callback is pending at a time.
	/// </summary>
	protected Timer m_Timer = new Timer(0);
	/// <summary>
	/// Its duration equals the 0.5s move time. Init points its m_OnDone at OnRevealStarted, so the
	/// reveal sound plays half a second after Reveal.
	/// </summary>
	protected Timer m_RevealSFXTimer = new Timer(MOVE_TO_VISIBLE_ANCHOR_TIME);
	#endregion // TIMER

	#region BOUNCING
	protected const float BOUNCING_TIME = 1f;
	#endregion // BOUNCING

	#region ICONS
	protected const string SOCKET_PREFIX = "Socket";
	protected const string SOCKET_SUFFIX = "Silver";
	protected const string UNKNOWN_ICON_ID = "QuestionMark";
	#endregion // ICONS
	#region PROPERTIES
	public bool IsShown { get {return m_IsShown;}}
	/// <summary>
	/// These anchor setters are write-only. They must be set before Init, Show or Hide, because
	/// those methods read the anchor positions and scales.
	/// </summary>
	public Transform StartAnchor{ set{ m_StartAnchor = value;}}
	public Transform VisibleAnchor{ set{ m_VisibleAnchor = value;}}
	public Transform EndAchor{ set{ m_EndAnchor = value;}}
	#endregion // PROPERTIES

	/// <summary>
	/// Timer instances only advance when updated each frame. If this stops running, neither the
	/// reveal sound nor the shine step ever fires.
	/// </summary>
	protected virtual void Update()
	{
		m_Timer.Update();
		m_RevealSFXTimer.Update();
	}

	public override void Init(GameEnums.eDisasterType disasterType, bool isCompleted)
	{
		// The base call applies the disaster type and the corrected completion state before the
		// badge is positioned and its socket icon is chosen.
		base.Init(disasterType, isCompleted);
		transform.position = m_StartAnchor.position;
		SetDisasterSocketIcon(disasterType);

		if (m_ShineAnimation != null)
			m_ShineAnimation.gameObject.SetActive(false);

		m_Timer.IsHandlingPauseManager				= true;
		m_RevealSFXTimer.IsHandlingPauseManager = true;

		// Assigned here rather than in Reveal, so Init must run before Reveal for the reveal sound
		// to play.
		m_RevealSFXTimer.m_OnDone			= OnRevealStarted;
	}

	/// <summary>
	/// iTween calls OnBadgeShown by name on this GameObject when the move ends, so renaming that
	/// method breaks the shown event and leaves IsShown false.
	/// </summary>
	public virtual void Show()
	{
		Hashtable moveHashtable	= new Hashtable();
		moveHashtable.Add("position", 		m_VisibleAnchor.position);
		moveHashtable.Add("time",			MOVE_TO_VISIBLE_ANCHOR_TIME);
		moveHashtable.Add("easetype",		iTween.EaseType.easeInQuad);
		moveHashtable.Add("oncompletetarget",	gameObject);
		moveHashtable.Add("oncomplete",		"OnBadgeShown");
		iTween.MoveTo(gameObject, moveHashtable);

		// The scale tween is added only when the start and visible anchors differ in scale, and it
		// uses the same 0.5s duration so both tweens finish together.
		if (m_StartAnchor.localScale != m_VisibleAnchor.localScale)
		{
			Hashtable toScale = new Hashtable();
			toScale.Add ("scale",			m_VisibleAnchor.localScale);
			toScale.Add ("time",			MOVE_TO_VISIBLE_ANCHOR_TIME);
			toScale.Add ("easetype",		iTween.EaseType.easeInQuad);
			toScale.Add ("islocal",			true);
			iTween.ScaleTo(gameObject,	toScale);
		}

		// An already completed badge shows its icon straight away, while a pending badge shows it
		// only partway through Reveal.
		if (m_IsCompleted)
		{
			m_Icon.gameObject.SetActive(true);
		}
	}

	public virtual void Reveal()
	{
		m_RevealSFXTimer.Start();
		m_IconInitialScale = m_Icon.transform.localScale;
		Hashtable shakeHashtable = new Hashtable();
		// The shake and the first scale tween share a 0.5s delay and a 1s duration, so they run
		// together. The shake moves the badge up to 10 units on x and y.
		shakeHashtable.Add("delay",		BOUNCING_TIME * 0.5f);
		shakeHashtable.Add("x",			10f);
		shakeHashtable.Add("y",			10f);
		shakeHashtable.Add("time",		BOUNCING_TIME);
		iTween.ShakePosition(gameObject, shakeHashtable);

		Hashtable scaleUpHashtable = new Hashtable();
		// The badge shrinks to three quarters of the icon's x and y scale while keeping z; for
		// example, an icon scale of (2,2,1) gives a target of (1.5,1.5,1).
		scaleUpHashtable.Add("scale",				new Vector3(0.75f * m_IconInitialScale.x, 0.75f * m_IconInitialScale.y, m_IconInitialScale.z));
		scaleUpHashtable.Add("delay",				BOUNCING_TIME * 0.5f);
		scaleUpHashtable.Add("time",				BOUNCING_TIME);
		scaleUpHashtable.Add("easetype",			iTween.EaseType.easeInOutQuad);
		scaleUpHashtable.Add("oncompletetarget",	gameObject);
		scaleUpHashtable.Add("oncomplete",			"ScaleUpBeforeBounce");
		iTween.ScaleTo(gameObject, scaleUpHashtable);
	}

	/// <summary>
	/// Like Show, completion is routed by name to OnBadgeHidden, which only raises m_OnBadgeHidden
	/// and leaves m_IsShown unchanged.
	/// </summary>
	public virtual void Hide()
	{

		Hashtable moveHashtable	= new Hashtable();
		moveHashtable.Add("position", 		m_EndAnchor.position);
		moveHashtable.Add("time",			MOVE_TO_VISIBLE_ANCHOR_TIME);
		moveHashtable.Add("easetype",		iTween.EaseType.easeInQuad);
		moveHashtable.Add("oncompletetarget",	gameObject);
		moveHashtable.Add("oncomplete",		"OnBadgeHidden");
		iTween.MoveTo(gameObject, moveHashtable);

		if (m_VisibleAnchor.position != m_EndAnchor.position)
		{
			Hashtable toScale = new Hashtable();
			toScale.Add("scale",			m_EndAnchor.localScale);
			toScale.Add("time",				MOVE_TO_VISIBLE_ANCHOR_TIME);
			toScale.Add("easetype",			iTween.EaseType.easeInQuad);
			toScale.Add("islocal",			true);
			iTween.ScaleTo(gameObject,		toScale);
		}
	}

	/// <summary>
	/// Jumps to the anchor instantly with no tween and no callback, and scale is left as it is.
	/// </summary>
	public virtual void ResetPosition()
	{
		transform.position = m_StartAnchor.position;
	}
	public virtual void SetAsVisible()
	{
		transform.position = m_VisibleAnchor.position;
	}

	#region CALLBACKS
	protected virtual void OnBadgeShown()
	{
		m_IsShown = true;
		if (m_OnBadgeShown != null)
			m_OnBadgeShown();
	}

	/// <summary>
	/// After a 0.1s pause, grows to 1.5 times the visible anchor's x and y over 0.05s; an anchor
	/// scale of (1,1,1) gives (1.5,1.5,1).
	/// </summary>
	protected virtual void ScaleUpBeforeBounce()
	{
		Hashtable scaleUpHashtable = new Hashtable();
		scaleUpHashtable.Add("scale",				new Vector3(1.5f * m_VisibleAnchor.transform.localScale.x, 1.5f * m_VisibleAnchor.transform.localScale.y, m_VisibleAnchor.transform.localScale.z));
		scaleUpHashtable.Add("delay",				0.1f);
		scaleUpHashtable.Add("time",				0.05f);
		scaleUpHashtable.Add("easetype",			iTween.EaseType.easeInQuad);
		scaleUpHashtable.Add("oncompletetarget",	gameObject);
		scaleUpHashtable.Add("oncomplete",			"ScaleDownBeforeBounce");
		iTween.ScaleTo(gameObject, scaleUpHashtable);

		// Going through the property runs ChangeBadgeStatus only if the badge was not already
		// completed, which swaps silver for gold and hides the socket disaster icon.
		IsCompleted = true;
	}

	protected virtual void ScaleDownBeforeBounce()
	{
		// The icon is turned on at the peak of the overshoot, then the badge settles back to the
		// visible anchor's scale over 0.1s.
		m_Icon.gameObject.SetActive(true);

		Hashtable scaleHashtable = new Hashtable();
		scaleHashtable.Add("scale",				new Vector3(m_VisibleAnchor.transform.localScale.x, m_VisibleAnchor.transform.localScale.y, m_VisibleAnchor.transform.localScale.z));
		scaleHashtable.Add("time",				0.1f);
		scaleHashtable.Add("easetype",			iTween.EaseType.linear);
		scaleHashtable.Add("oncompletetarget",	gameObject);
		scaleHashtable.Add("oncomplete",		"OnIconReachedSocket2");
		iTween.ScaleTo(gameObject, scaleHashtable);
	}

	protected virtual void OnIconReachedSocket2()
	{
		Hashtable punchScaleHastable	= new Hashtable();
		// The punch briefly pulls x and y inward by 0.5 and then settles back over 1.5s.
		punchScaleHastable.Add("amount",				new Vector3(-0.5f, -0.5f, 1));
		punchScaleHastable.Add("time",					1.5f);
		punchScaleHastable.Add("easetype",				iTween.EaseType.linear);
		punchScaleHastable.Add("oncompletetarget",		gameObject);
		punchScaleHastable.Add("oncomplete",			"OnBounceDone");
		iTween.PunchScale(gameObject, punchScaleHastable);
	}

	protected virtual void OnBounceDone()
	{
		// This joins the reveal chain to the reward steps through OnRotationDone, which this class
		// overrides.
		OnRotationDone();
	}

	protected virtual void OnBadgeHidden()
	{
		if (m_OnBadgeHidden != null)
			m_OnBadgeHidden();
	}
	#endregion // Callbacks
	#region BADGE_STATUS
	protected override void ChangeBadgeStatus(bool isCompleted)
	{
		// The base call hides or shows the silver and gold badges and the icon first. The socket
		// icon is then hidden once the badge is completed.
		base.ChangeBadgeStatus(isCompleted);
		m_SocketDisasterIcon.gameObject.SetActive(!isCompleted);
		// When this runs from the IsCompleted setter, m_IsCompleted still holds the old value,
		// because the setter stores the value after this call.
		SetDisasterSocketIcon(m_DisasterType);
	}
	#endregion //BADGE_STATUS
	#region REWARD_SEQUENCE
	protected override void OnRotationDone()
	{
		// Waits 0.25s before the shine starts.
		m_Timer.m_OnDone = Shine;
		m_Timer.Start(0.25f);
	}

	protected virtual void Shine()
	{
		AudioManager.Instance.PlaySFX("TRBGRH_PO_Reflections");

		m_ShineAnimation.gameObject.SetActive(true);
		// The animation's complete delegate sends control on to OnShineAnimationDone once the
		// shine clip ends.
		m_ShineAnimation.m_AnimationCompleteDelegate = OnShineAnimationDone;
		m_ShineAnimation.Play("Shine");
	}

	protected virtual void OnShineAnimationDone(LandanoAnimatedSprite animSprite, int clipId)
	{
		m_ShineAnimation.gameObject.SetActive(false);

		// Reuses the same timer for a second 0.25s pause, and then raises the reveal-completed
		// event.
		m_Timer.m_OnDone = OnBadgePayoffFinished;
		m_Timer.Start(0.25f);
	}

	protected virtual void OnBadgePayoffFinished()
	{
		if (m_OnRevealEventCompleted != null)
			m_OnRevealEventCompleted();
	}
	#endregion // REWARD_SEQUENCE

	#region ICONS
	protected virtual void SetDisasterSocketIcon(GameEnums.eDisasterType disasterType)
	{
		// The sprite name is built from the disaster type's converted enum name followed by the
		// socket prefix and suffix constants.
		m_SocketDisasterIcon.SwitchSprite(disasterType.ToString().EnumToAssetName() + SOCKET_PREFIX + SOCKET_SUFFIX);

		// MORBOTS shows the unknown icon only while this badge is not completed and that disaster
		// has never been completed.
		if (disasterType			== GameEnums.eDisasterType.MORBOTS
			&& !m_IsCompleted
			&& DisasterManager.Instance.GetDisaster(GameEnums.eDisasterType.MORBOTS).CompletionCount == 0)
		{
			m_SocketDisasterIcon.SwitchSprite(UNKNOWN_ICON_ID + SOCKET_PREFIX + SOCKET_SUFFIX);
		}
	}

	protected virtual void OnRevealStarted()
	{
		AudioManager.Instance.PlaySFX("TRBGRH_PO_SmallBigGold");
	}
	#endregion // ICONS
}
