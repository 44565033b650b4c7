/*
 * Holds the helicopter's scene references and the state its state machine shares: which human or
 * morbot hangs from the hook, the hook anchors and speed, and the two colliders used to find
 * pickups. States read and set this context, then report lifts and drops through it to the
 * LiftController. Each frame, Update redraws the cord between helicopter and hook and advances a
 * voice-hint timer. When that timer runs out, the current state plays a hint, and the timer is
 * started again after the hint ends or on any touch. Init enters the intro state, and
 * InitForPatrol later switches to idle and starts the engine loop sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterContext : CommonContext
{
  /// <summary>
  /// Chooses which offset ShowHelpingTarget adds to the marker's position; NONE adds none.
  /// </summary>
  public enum eHelpingTargetType
	{
		NONE = 0,
		HUMAN = 1,
		MORBOT = 2,
	}

	/// <summary>
	/// Used as an iTween speed in units per second, so hook moves take longer over longer
	/// distances: a 100-unit drop takes 0.5 s.
	/// </summary>
	protected const float HOOK_MOVEMENT_SPEED = 200.0f;
	protected const float VO_HINT_TIME = 10.0f;
	protected const float HELPING_TARGET_FADE_TIME = 0.3f;

  [SerializeField]
  protected LiftController m_LiftController;
  [SerializeField]
  protected Collider2D m_ProximityCollider;
  [SerializeField]
  protected Collider2D m_PrecisionCollider;
  [SerializeField]
	protected GameObject m_Hook;
	[SerializeField]
	protected Transform m_HookIdleAnchor;
	[SerializeField]
	protected Transform m_HookLiftedAnchor;
	[SerializeField]
	protected Transform m_HookDroppedAnchor;
  [SerializeField]
  protected Transform m_HumanAnchor;
  [SerializeField]
  protected GameObject m_HelpingTarget;

  [SerializeField]
  protected bool m_DrawCord = true;
  [SerializeField]
  protected LineRenderer m_LineRenderer;
  [SerializeField]
  protected Transform m_HookCordAnchor;
  [SerializeField]
  protected Transform m_HelicopterCordAnchor;

  /// <summary>
  /// Non-null while a human hangs from the hook; HookContainsHuman is just this null test, and
  /// OnHumanDropped clears it.
  /// </summary>
  protected HumanContext m_Human;
  protected MorbotsLiftContext m_Morbot;

  /// <summary>
  /// Lifts the marker 30 units above a human's position; the morbot offset below shifts it 26.77
  /// units along x instead.
  /// </summary>
  protected Vector3 HELPING_TARGET_ON_HUMAN_OFFSET = new Vector3(0.0f, 30.0f, 0.0f);
  protected Vector3 HELPING_TARGET_ON_MORBOT_OFFSET = new Vector3(26.77f, 0.0f, 0.0f);

  protected int m_DroppedObjectsCount;
  protected bool m_IsPatrolling;
  /// <summary>
  /// Counts toward a voice hint; OnVOHintTimerDone either plays one or starts the count again.
  /// </summary>
  protected Timer m_VOHintTimer = new Timer(VO_HINT_TIME, false);	

  public LiftController LiftController
  {
    get{ return m_LiftController; }
  }
  public GameObject Hook
	{
		get{ return m_Hook; }
	}
  public Transform HumanAnchor
  {
    get{ return m_HumanAnchor; }
  }
	public Transform HookIdleAnchor
	{
		get{ return m_HookIdleAnchor; }
	}
	public Transform HookLiftedAnchor
	{
		get{ return m_HookLiftedAnchor; }
	}
	public Transform HookDroppedAnchor
	{
		get{ return m_HookDroppedAnchor; }
	}
	public float HookMovementSpeed
	{
		get{ return HOOK_MOVEMENT_SPEED; }
	}
  public HumanContext Human
  {
    get{ return m_Human; }
    set { m_Human = value; }
  }
  public bool HookContainsHuman
  {
    get{ return m_Human != null; }
  }
  public MorbotsLiftContext Morbot
  {
    get{ return m_Morbot; }
    set { m_Morbot = value; }
  }
  public bool HookContainsMorbot
  {
    get{ return m_Morbot != null; }
  }

  public bool IsPatrolling
  {
    get{ return m_IsPatrolling;}
  }

  protected override void OnDestroy()
	{
		base.OnDestroy();

    // Skips the sound call when no AudioManager instance exists any more, so no manager is reached
    // during teardown.
    if (!AudioManager.IsInstanceNull)
    {
      AudioManager.Instance.StopLoopingSFX("TRBGRH_BL_Helicopter_LOOP");
    }
	}

  protected override void Update()
  { 
    base.Update();

    // DrawCord turns the LineRenderer back on, so while m_DrawCord is true a HideCord call lasts
    // only until the next frame.
    if (m_DrawCord)
      DrawCord();

    m_VOHintTimer.Update();
  }

  public override void Init()
  {
  	base.Init();

  	SetCurrentState(eHelicopterStateId.INTRO_STATE);
    
    // The timer is set to follow the pause manager, and its done callback is wired before Start so
    // the first expiry already reaches OnVOHintTimerDone.
    m_VOHintTimer.IsHandlingPauseManager = true;
    m_VOHintTimer.m_OnDone = OnVOHintTimerDone;
    m_VOHintTimer.Start();

    // Starts the marker fading to transparent so it stays hidden until a state shows it over a
    // target.
    HideHelpingTarget();
  }

  public virtual void InitForPatrol()
  {
    m_IsPatrolling = true;
    // Starts the engine loop that OnDestroy stops by the same loop name.
    AudioManager.Instance.PlayLoopingSFX("TRBGRH_BL_Helicopter_LOOP", "TRBGRH_BL_Helicopter_START", "TRBGRH_BL_Helicopter_LOOP", "TRBGRH_BL_Helicopter_END", 0.4f);
    SetCurrentState(eHelicopterStateId.IDLE_STATE);
  }

  public virtual void DrawCord()
  {
    if (m_LineRenderer.enabled == false)
    {
      m_LineRenderer.enabled = true;
    }

    m_LineRenderer.SetPosition(0, m_HelicopterCordAnchor.transform.position);
    m_LineRenderer.SetPosition(1, m_HookCordAnchor.transform.position);
  }

  public virtual void HideCord()
  {
    if (m_LineRenderer.enabled == true)
    {
      m_LineRenderer.enabled = false;
    }
  }
  
  public virtual HumanContext IsHumanNearHelicopter()
  {
    // The proximity collider is the wide test used to show the marker; the precision collider
    // below decides the actual pickup.
    return IsHumanOverlapCollider(m_ProximityCollider);
  }

  public virtual HumanContext IsHumanUnderHelicopter()
  {
    return IsHumanOverlapCollider(m_PrecisionCollider);
  }

  public virtual MorbotsLiftContext IsMorbotNearHelicopter()
  {
    return IsMorbotOverlapCollider(m_ProximityCollider);
  }

  public virtual MorbotsLiftContext IsMorbotUnderHelicopter()
  {
    return IsMorbotOverlapCollider(m_PrecisionCollider);
  }

  public virtual DropZone IsHelicopterNearDropZone()
  {    
    // A full drop zone is never returned, so the dropping state can take a free spot from it.
    if (!m_LiftController.DropZone.IsFull())
    {
      // Either test is enough: the zone's origin inside the proximity collider, or the
      // helicopter's origin inside the zone.
      if (m_ProximityCollider.OverlapPoint(m_LiftController.DropZone.transform.position) || m_LiftController.DropZone.IsPointOverlapCollider(transform.position))
      {
        return m_LiftController.DropZone;
      }
    }

    return null;
  }

  public virtual float DistanceBetweenTransformAndHookDroppedAnchor()
  {
    // The dropping state adds this distance to a drop spot's height, so that the lowered hook ends
    // up at the spot.
    return Vector3.Distance(this.transform.position, m_HookDroppedAnchor.position);
  }

  public virtual void OnHumanLifted()
  {
    m_LiftController.OnHumanLifted();
  }

  public virtual void OnHumanDropped()
  {
    // Cleared before notifying the lift controller, so HookContainsHuman is already false during
    // that call.
    m_Human = null;

    m_LiftController.OnHumanDropped();
  }

  public virtual void OnMorbotLifted()
  {
    m_LiftController.OnMorbotLifted();
  }

  public virtual void OnMorbotDropped()
  {
    m_Morbot = null;

    m_LiftController.OnMorbotDropped();
  }

  public override void OnTouchBegan(TouchEvent evt)
  {
    base.OnTouchBegan(evt);
    // Calls Start on the hint timer again on every touch, so input postpones the next hint.
    m_VOHintTimer.Start();
  }

  public virtual void StopHint()
  {
    m_VOHintTimer.Stop();
  }

  public virtual void ShowHelpingTarget(GameObject target, eHelpingTargetType type = eHelpingTargetType.NONE)
  {
    var tween = new Hashtable();
    tween.Add("alpha", 1.0f);
    tween.Add("time", HELPING_TARGET_FADE_TIME);
    tween.Add("easetype", iTween.EaseType.linear);

    iTween.FadeTo(m_HelpingTarget, tween);

    // The marker jumps to the target at once; only its alpha is tweened, over 0.3 s.
    m_HelpingTarget.transform.position = target.transform.position;

    switch (type)
    {
      case eHelpingTargetType.HUMAN:
        {
          m_HelpingTarget.transform.position += HELPING_TARGET_ON_HUMAN_OFFSET;
        }
        break;
      case eHelpingTargetType.MORBOT:
        {
          m_HelpingTarget.transform.position += HELPING_TARGET_ON_MORBOT_OFFSET;
        }
        break;
    }
  }

  public virtual void HideHelpingTarget()
  {
    var tween = new Hashtable();
    tween.Add("alpha", 0.0f);
    tween.Add("time", HELPING_TARGET_FADE_TIME);
    tween.Add("easetype", iTween.EaseType.linear);

    iTween.FadeTo(m_HelpingTarget, tween);
  }

  // Protected

  protected virtual HumanContext IsHumanOverlapCollider(Collider2D col)
  {
    // Returns null when the lift controller has no human list or no human that needs help lies
    // inside the collider. Only the humans' origins are tested, so a human whose sprite overlaps
    // the collider but whose origin lies outside it is not found.
    HumanContext objectToLift = null;

    List<HumanContext> objectsToLiftOverlappingCollider = new List<HumanContext>();   
    if (m_LiftController.Humans != null)
    {
      foreach (var human in m_LiftController.Humans)
      {
        if (human.NeedsHelp() && col.OverlapPoint(human.transform.position))
        {
          objectsToLiftOverlappingCollider.Add(human);
        }
      }

      if (objectsToLiftOverlappingCollider.Count > 0)
      {
        // Keep the nearest object from the hook
        objectToLift = NearestHuman(objectsToLiftOverlappingCollider);
      }
    }

    return objectToLift;
  }

  protected virtual MorbotsLiftContext IsMorbotOverlapCollider(Collider2D col)
  {
    MorbotsLiftContext objectToLift = null;

    List<MorbotsLiftContext> objectsToLiftOverlappingCollider = new List<MorbotsLiftContext>();   
    foreach (var morbot in m_LiftController.Morbots)
    {
      if (morbot.IsNotDropped() && col.OverlapPoint(morbot.transform.position))
      {
        objectsToLiftOverlappingCollider.Add(morbot);
      }
    }

    if (objectsToLiftOverlappingCollider.Count > 0)
    {
      // Keep the nearest object from the hook
      objectToLift = NearestMorbot(objectsToLiftOverlappingCollider);
    }

    return objectToLift;
  }

  protected virtual HumanContext NearestHuman(List<HumanContext> objectsToLiftOverlappingCollider)
  {
    // Distances are measured from the hook's dropped anchor, not from the helicopter. The strict
    // comparison keeps the first of equal candidates: for distances 12, 8 and 8 the second entry
    // wins. An empty list gives null, but callers pass only non-empty lists.
    HumanContext objectToLift = null;
    float shortestDistance = float.MaxValue;
    foreach (var object2D in objectsToLiftOverlappingCollider)
    {
      float distanceToHookDropAnchor = Vector3.Distance(m_HookDroppedAnchor.position, object2D.transform.position);
      if (objectToLift == null || distanceToHookDropAnchor < shortestDistance)
      {
        objectToLift = object2D;
        shortestDistance = distanceToHookDropAnchor;
      }
    }

    return objectToLift;
  }

  protected virtual MorbotsLiftContext NearestMorbot(List<MorbotsLiftContext> objectsToLiftOverlappingCollider)
  {
    // Same choice as NearestHuman: closest to the dropped-hook anchor, and the first candidate
    // wins ties.
    MorbotsLiftContext objectToLift = null;
    float shortestDistance = float.MaxValue;
    foreach (var object2D in objectsToLiftOverlappingCollider)
    {
      float distanceToHookDropAnchor = Vector3.Distance(m_HookDroppedAnchor.position, object2D.transform.position);
      if (objectToLift == null || distanceToHookDropAnchor < shortestDistance)
      {
        objectToLift = object2D;
        shortestDistance = distanceToHookDropAnchor;
      }
    }

    return objectToLift;
  }

  protected virtual void OnVOHintTimerDone()
  {
    // In effect, a hint plays whenever a state exists and it is not the intro state. Otherwise the
    // timer starts over, so the check is tried again after another interval.
    if (m_CurrentState != null && (m_CurrentState.StateId != (string)eHelicopterStateId.INTRO_STATE || (m_CurrentState.StateId == (string)eHelicopterStateId.GOTO_STATE && !(m_CurrentState as HelicopterGoToState).IsAutomatic)))
    {
      (m_CurrentState as HelicopterState).PlayVOHint();
    }
    else
    {
      m_VOHintTimer.Start();
    }
  }

  public virtual void OnVOHintEnded()
  {
    // Called when a hint finishes or is skipped, so the next hint waits a full interval.
    m_VOHintTimer.Start();
  }
}
