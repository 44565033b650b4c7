/*
 * Flies the helicopter toward a target object, either one the player drags by touch or one set
 * directly while IsAutomatic is true. Each UpdateState either handles arrival within 5 units or
 * smooth-damps toward the target, flips the sprite and animation to face it, and places a marker
 * over a nearby human or morbot. On arrival, an empty hook picks up whatever lies under the
 * precision collider, and a loaded hook moves on to dropping when near a free drop zone. Otherwise
 * the state goes idle and calls m_OnMovementDone. PlayVOHint chooses its hint list by what the
 * hook carries or what is left to grab.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelicopterGoToState : HelicopterState
{
  public delegate void OnMovementDone();
  /// <summary>
  /// Invoked only on the outcomes that lead to idle, never when lifting or dropping follows.
  /// </summary>
  public OnMovementDone m_OnMovementDone;
  
	protected const float MOVEMENT_MAX_SPEED = 500.0f;
	protected const float ON_TARGET_THRESHOLD = 5.0f;
  protected const string FRONT_ANIM_NAME = "FrontAnim";
  protected const string BACK_ANIM_NAME = "Back Anim";
  protected const float HEIGHT_THESHOLD = 354.0f;
  
  [SerializeField]
  protected GameObject m_TargetObject;
  [SerializeField]
  protected Animation m_Animation;

  [SerializeField]
  protected List<string> m_HintsIfContainsHuman = new List<string>();
  [SerializeField]
  protected List<string> m_HintsIfContainsMorbot = new List<string>();
  [SerializeField]
  protected List<string> m_HintsIfContainsIfMustGrabHuman = new List<string>();
  [SerializeField]
  protected List<string> m_HintsIfContainsIfMustGrabMorbot = new List<string>();
  
  private Camera m_Camera;
  /// <summary>
  /// Carried between frames by SmoothDamp through ref, so it must persist for the motion to stay
  /// smooth.
  /// </summary>
  protected Vector3 m_Velocity = Vector3.zero;
  protected float m_SmoothTime = 0.3F;
  protected bool m_IsAutomatic;
  /// <summary>
  /// Starts as the front animation, so a target below does not restart that animation on the first
  /// frame.
  /// </summary>
  protected string m_CurrentAnimation = FRONT_ANIM_NAME;

  /// <summary>
  /// Each hint list keeps its own last index, so avoiding a repeated line holds per list, not
  /// across lists.
  /// </summary>
  protected int m_LastIdleHintIndexIfContainsHuman;
  protected int m_LastIdleHintIndexIfContainsMorbot;
  protected int m_LastIdleHintIndexIfMustGrabHuman;
  protected int m_LastIdleHintIndexIfMustGrabMorbot;

	public Vector3 Target
	{
		get{ return m_TargetObject.transform.position; }
		set 
    {
      var height = value.y;
      // Only player targets are clamped: with the camera's top limit at y 1000, any touch above y
      // 646 is lowered to 646. Automatic targets are used as given.
      if (!m_IsAutomatic)
      {
        Vector3 cameraTop = MiniGameCameraHandler.Instance.GetCameraLimit(MiniGameCameraHandler.eCameraLimit.TOP);
        if (height >= cameraTop.y - HEIGHT_THESHOLD)
          height = cameraTop.y - HEIGHT_THESHOLD;
      }
      // Z is forced to the helicopter's z, so distance checks against the target are effectively
      // 2D.
      m_TargetObject.transform.position = new Vector3(value.x, height, m_HelicopterContext.transform.position.z); 
    }
	}
  
	public bool IsAutomatic
	{
		get{ return m_IsAutomatic; }
		set { m_IsAutomatic = value; }
	}
  
  public override void OnBegin()
  {
  	base.OnBegin();
  	
  	// OnTouchMoved reads this camera, so it depends on OnBegin having run first.
  	m_Camera = MiniGameCameraHandler.MainCamera;
  }
  
  public override void UpdateState()
  {
  	base.UpdateState();
  	
  	float distanceFromTarget = Vector3.Distance(m_HelicopterContext.transform.position, m_TargetObject.transform.position);
  	// On arrival, the state returns early, so no move, turn or marker update happens on that
  	// frame.
  	if (IsOnTarget(distanceFromTarget))
  	{
  		OnArrivedOnTarget();
  		return;
  	}
  	
    MoveTowardTarget();
    RotateTowardTarget();

    OnLookingForNearTarget();
  }
  
  public override void OnTouchMoved(TouchEvent evt)
  {    	
  	base.OnTouchMoved(evt);
  	
  	if (!m_IsAutomatic)
  	{
	  	Vector3 newTarget = m_Camera.ScreenToWorldPoint(evt.position);
    	Target = new Vector3(newTarget.x, newTarget.y, m_HelicopterContext.transform.position.z);

      // Started only if not already playing, so dragging doesn't restart it; OnArrivedOnTarget
      // stops it.
      if (!AudioManager.Instance.IsLoopingSFXPlaying("TRBGRH_BL_WindMove_LOOP"))
      {
        AudioManager.Instance.PlayLoopingSFX("TRBGRH_BL_WindMove_LOOP", "TRBGRH_BL_WindMove_START", "TRBGRH_BL_WindMove_LOOP", "TRBGRH_BL_WindMove_END", 1.0f);
      }
  	}
  }

  public override void PlayVOHint()
  {
    base.PlayVOHint();

    // Priority: a carried human, then a carried morbot, then any morbot listed by the lift
    // controller, and otherwise the grab-a-human hints.
    if (m_HelicopterContext.HookContainsHuman)
    {
      if (m_HintsIfContainsHuman.Count > 0)
      {
        VOController.Instance.PlayRandomVONotSameTwiceInARow(m_HintsIfContainsHuman.ToArray(), ref m_LastIdleHintIndexIfContainsHuman, queueVO:true, forceVO:false, onQueuedVoEnded:OnVOHintEnded);
      }
      else
      {
        // With no lines to play, the end callback runs at once, so the hint timer is still started
        // again.
        OnVOHintEnded();
      }
    }
    else if (m_HelicopterContext.HookContainsMorbot)
    {
      if (m_HintsIfContainsMorbot.Count > 0)
      {
        VOController.Instance.PlayRandomVONotSameTwiceInARow(m_HintsIfContainsMorbot.ToArray(), ref m_LastIdleHintIndexIfContainsMorbot, queueVO:true, forceVO:false, onQueuedVoEnded:OnVOHintEnded);
      }
      else
      {
        OnVOHintEnded();
      }
    }
    else if (m_HelicopterContext.LiftController.Morbots.Count > 0)
    {
      if (m_HintsIfContainsIfMustGrabMorbot.Count > 0)
      {
        VOController.Instance.PlayRandomVONotSameTwiceInARow(m_HintsIfContainsIfMustGrabMorbot.ToArray(), ref m_LastIdleHintIndexIfMustGrabMorbot, queueVO:true, forceVO:false, onQueuedVoEnded:OnVOHintEnded);
      }
      else
      {
        OnVOHintEnded();
      }
    }
    else
    {
      if (m_HintsIfContainsIfMustGrabHuman.Count > 0)
      {
        VOController.Instance.PlayRandomVONotSameTwiceInARow(m_HintsIfContainsIfMustGrabHuman.ToArray(), ref m_LastIdleHintIndexIfMustGrabHuman, queueVO:true, forceVO:false, onQueuedVoEnded:OnVOHintEnded);
      }
      else
      {
        OnVOHintEnded();
      }
    }
  }

  // Protected
  
	protected virtual void MoveTowardTarget()
	{
    // Damping toward the target with a 0.3 s smooth time and a cap of 500 units per second keeps
    // the helicopter's z unchanged.
    m_HelicopterContext.transform.position = Vector3.SmoothDamp(m_HelicopterContext.transform.position, new Vector3 (m_TargetObject.transform.position.x, m_TargetObject.transform.position.y, m_HelicopterContext.transform.position.z), ref m_Velocity, m_SmoothTime, MOVEMENT_MAX_SPEED);

    m_HelicopterContext.LiftController.UpdateGPSArrow();
  }

	protected virtual void RotateTowardTarget()
  {
    // Facing is the sign of localScale.x: negative when the target is to the right or level,
    // positive when it is to the left. Abs keeps the magnitude.
    if (m_TargetObject.transform.position.x >= m_HelicopterContext.transform.position.x)
    {
      m_HelicopterContext.transform.localScale = new Vector3(Mathf.Abs(m_HelicopterContext.transform.localScale.x) * -1, m_HelicopterContext.transform.localScale.y, m_HelicopterContext.transform.localScale.z);
    }
    else
    {
      m_HelicopterContext.transform.localScale = new Vector3(Mathf.Abs(m_HelicopterContext.transform.localScale.x), m_HelicopterContext.transform.localScale.y, m_HelicopterContext.transform.localScale.z);
    }

    // Each animation is started only when the choice changes, so it is not restarted every frame.
    if (m_TargetObject.transform.position.y >= m_HelicopterContext.transform.position.y)
    {
      if (m_CurrentAnimation != BACK_ANIM_NAME)
      {
        m_CurrentAnimation = BACK_ANIM_NAME;
        m_Animation.Play(BACK_ANIM_NAME);
      }
    }
    else
    {
      if (m_CurrentAnimation != FRONT_ANIM_NAME)
      {
        m_CurrentAnimation = FRONT_ANIM_NAME;
        m_Animation.Play(FRONT_ANIM_NAME);
      }
    }
  }

  protected virtual bool IsOnTarget(float distanceFromTarget)
  {
  	return distanceFromTarget <= ON_TARGET_THRESHOLD;
  }
	protected virtual void OnLookingForNearTarget()
	{
    // The marker is only updated while the player drives an empty hook; a human found in range
    // wins over a morbot.
    if (!m_IsAutomatic && !m_HelicopterContext.HookContainsHuman && !m_HelicopterContext.HookContainsMorbot)
    {
		  HumanContext human = m_HelicopterContext.IsHumanNearHelicopter();
		  if (human != null)
		  {
		  	m_HelicopterContext.ShowHelpingTarget(human.gameObject, HelicopterContext.eHelpingTargetType.HUMAN);
	    }
	    else
	    {
	      MorbotsLiftContext morbot = m_HelicopterContext.IsMorbotNearHelicopter();
	      if (morbot != null)
	      {
	        m_HelicopterContext.ShowHelpingTarget(morbot.gameObject, HelicopterContext.eHelpingTargetType.MORBOT);
	      }
	      else
	      {
	        m_HelicopterContext.HideHelpingTarget();
	      }
		  }
		}
	}

	protected virtual void OnArrivedOnTarget()
	{
    if (!m_IsAutomatic)
    {
      // With an empty hook, a human under the precision collider is preferred over a morbot; the
      // chosen one is stored on the context before switching to lifting.
      if (!m_HelicopterContext.HookContainsHuman && !m_HelicopterContext.HookContainsMorbot)
      {
	  		HumanContext human = m_HelicopterContext.IsHumanUnderHelicopter();
        if (human != null)
        {
          m_HelicopterContext.HideHelpingTarget();
          m_HelicopterContext.Human = human;
	      	m_NextStateID = eHelicopterStateId.LIFTING_STATE;
	        m_IsDone = true;
        }
        else
        {
          MorbotsLiftContext morbot = m_HelicopterContext.IsMorbotUnderHelicopter();
          if (morbot != null)
          {
            m_HelicopterContext.HideHelpingTarget();
            m_HelicopterContext.Morbot = morbot;
            m_NextStateID = eHelicopterStateId.LIFTING_STATE;
            m_IsDone = true;
          }
          else
          {
            // Runs the marker check once more, so it matches the final position before going idle.
            OnLookingForNearTarget();
            m_NextStateID = eHelicopterStateId.IDLE_STATE;
            m_IsDone = true;
            if (m_OnMovementDone != null)
              m_OnMovementDone();
          }
        }
      }
      else
      {
        DropZone dropzone = m_HelicopterContext.IsHelicopterNearDropZone();
        if (dropzone != null)
        {
          // The dropping state reads its zone in OnBegin, so the zone is handed over before the
          // switch.
          HelicopterDroppingState droppingState = (m_HelicopterContext.GetState(eHelicopterStateId.DROPPING_STATE) as HelicopterDroppingState);
          droppingState.DropZone = dropzone;
          
          m_NextStateID = eHelicopterStateId.DROPPING_STATE;
          m_IsDone = true;
        }
        else
        {
          m_NextStateID = eHelicopterStateId.IDLE_STATE;
          m_IsDone = true;
          if (m_OnMovementDone != null)
            m_OnMovementDone();
        }

      }
	  }
    else
    {
      // Clearing the flag makes the next GoTo player-driven unless it is set again.
      m_IsAutomatic = false;
      m_NextStateID = eHelicopterStateId.IDLE_STATE;
      m_IsDone = true;
      if (m_OnMovementDone != null)
        m_OnMovementDone();
    }

    // Reached on every branch, so the wind loop ends however the move finishes.
    AudioManager.Instance.StopLoopingSFX("TRBGRH_BL_WindMove_LOOP");
	}
}
