/*
 * Runs the drop of a carried human as a chain of iTween completion callbacks: fly over the next
 * free spot of the drop zone, lower the hook, hand the human to the zone as rescued, raise the
 * hook, clear the human, and go idle. The DropZone property must be set before OnBegin, because
 * the first step reads it immediately. Each callback is found by name on this state's GameObject,
 * so renaming a step means changing its "oncomplete" string too.
 */
using System.Collections;
using UnityEngine;

public class HelicopterDroppingState : HelicopterState
{
	/// <summary>
	/// MOVEMENT_TIME is never read here; flight time comes from MAX_SPEED in CalculateMovementTime.
	/// </summary>
	protected const float MOVEMENT_TIME = 0.45f;
	protected const float MAX_SPEED = 300.0f;

  protected DropZone m_DropZone;
  protected DropZoneSpot m_DropZoneSpot;

  public DropZone DropZone
  {
		get{ return m_DropZone; }
		set { m_DropZone = value; }
	}
	
  public override void OnBegin()
  {
  	base.OnBegin();
  	
  	MoveHelicopterOnTopOfDropZone();
  }
	
  // Protected

	protected virtual void MoveHelicopterOnTopOfDropZone()
	{
    // The hint is shown only when the cargo is a human; morbot drops skip it.
    if (m_HelicopterContext.HookContainsHuman)
    {
      m_HelicopterContext.LiftController.ShowHint();
    }

    m_DropZoneSpot = m_DropZone.GetNextFreeSpot();

    // The height is raised by the helicopter-to-dropped-anchor distance so the lowered hook meets
    // the spot. For example, a spot at y 100 and a distance of 80 send the helicopter to y 180. Z
    // stays at the helicopter's current z.
    Vector3 newTargetPosition = new Vector3(m_DropZoneSpot.transform.position.x, m_DropZoneSpot.transform.position.y + m_HelicopterContext.DistanceBetweenTransformAndHookDroppedAnchor(), m_HelicopterContext.transform.position.z);
    float movementTime = CalculateMovementTime(m_HelicopterContext.transform.position, newTargetPosition);

	  var tween = new Hashtable();  
	  tween.Add("position", newTargetPosition);  
	  tween.Add("time", movementTime);
	  tween.Add("easetype", iTween.EaseType.easeInOutQuad);
	  tween.Add("oncomplete", "OnHelicopterOnTopOfDropZone");
	  tween.Add("oncompletetarget", this.gameObject);

	  iTween.MoveTo(m_HelicopterContext.gameObject, tween);
	}

	protected virtual void OnHelicopterOnTopOfDropZone()
	{
    DropHookDown();
	}

	protected virtual void DropHookDown()
  {
    GameObject hook = m_HelicopterContext.Hook;

    var tween = new Hashtable();  
    tween.Add("position", new Vector3(hook.transform.position.x, m_HelicopterContext.HookDroppedAnchor.position.y, hook.transform.position.z));
    // Speed rather than time is given, so the hook always travels at 200 units per second; only
    // its y changes.
    tween.Add("speed", m_HelicopterContext.HookMovementSpeed);
    tween.Add("easetype", iTween.EaseType.easeInOutQuad);
    tween.Add("oncomplete", "OnHookDroppedDown");
    tween.Add("oncompletetarget", this.gameObject);

    iTween.MoveTo(hook, tween);

    AudioManager.Instance.PlayLoopingSFX("TRBGRH_BL_HookDown_LOOP", "TRBGRH_BL_HookDown_START", "TRBGRH_BL_HookDown_LOOP", "TRBGRH_BL_HookDown_END", 1.0f);
  }

	protected virtual void OnHookDroppedDown()
	{
    // Registered at the bottom of the hook travel, before the hook rises, while Human is still
    // set; it is cleared only in OnHookLiftUp.
    m_DropZone.Add(m_HelicopterContext.Human.gameObject, m_DropZoneSpot);

    m_HelicopterContext.Human.SetCurrentState(eHumanStateId.RESCUED_STATE);

    LiftHookUp();

    AudioManager.Instance.PlaySFX("TRBGRH_BL_CivDrop");

    AudioManager.Instance.StopLoopingSFX("TRBGRH_BL_HookDown_LOOP");
  }

  protected virtual void LiftHookUp()
  {
    GameObject hook = m_HelicopterContext.Hook;

    var tween = new Hashtable();  
    tween.Add("position", new Vector3(hook.transform.position.x, m_HelicopterContext.HookIdleAnchor.position.y, hook.transform.position.z));
    tween.Add("speed", m_HelicopterContext.HookMovementSpeed);
    tween.Add("easetype", iTween.EaseType.easeInOutQuad);
    tween.Add("oncomplete", "OnHookLiftUp");
    tween.Add("oncompletetarget", this.gameObject);

    iTween.MoveTo(hook, tween);

    AudioManager.Instance.PlayLoopingSFX("TRBGRH_BL_HookUp_LOOP", "TRBGRH_BL_HookUp_START", "TRBGRH_BL_HookUp_LOOP", "TRBGRH_BL_HookUp_END", 1.0f);
  }

	protected virtual void OnHookLiftUp()
	{
    // Clearing the human before going idle leaves the hook empty for the next state.
    m_HelicopterContext.OnHumanDropped(); 

    m_NextStateID = eHelicopterStateId.IDLE_STATE;
    m_IsDone = true;

    AudioManager.Instance.StopLoopingSFX("TRBGRH_BL_HookUp_LOOP");
  }

  protected float CalculateMovementTime(Vector3 startPoint, Vector3 endPoint)
  {
    // Only x and y count, so z differences never change the time. A 450-unit gap at 300 units per
    // second gives 1.5 s, and a zero gap gives a zero-length tween.
    float distanceBetweenPoints = Vector2.Distance(new Vector2(startPoint.x, startPoint.y), new Vector2(endPoint.x, endPoint.y));
    
    return distanceBetweenPoints / MAX_SPEED;
  }
}
