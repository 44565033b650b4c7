/*
 * Replaces the hook drop for a carried morbot. When the helicopter arrives over the drop spot, the
 * morbot itself is tweened straight down to the dropped-anchor height while shrinking or growing
 * to the spot's local scale, both with an ease-in-expo curve over 0.5 s. When the move tween
 * finishes, OnMorbotDropped hands the morbot to the drop zone, sets it to its dropped state, and
 * clears it from the helicopter before returning to idle.
 */
using System.Collections;
using UnityEngine;

public class HelicopterDroppingMorbotState : HelicopterDroppingState
{
	protected const float RELEASE_MORBOTS_TIME = 0.5f;

	public HelicopterDroppingMorbotState(){}	

	protected override void OnHelicopterOnTopOfDropZone()
	{
		DropMorbot();
	}
	
  // Protected

	protected virtual void DropMorbot()
	{  
    GameObject hook = m_HelicopterContext.Hook;

	  var tween = new Hashtable();  
	  tween.Add("position", new Vector3(hook.transform.position.x, m_HelicopterContext.HookDroppedAnchor.position.y, hook.transform.position.z));
	  tween.Add("time", RELEASE_MORBOTS_TIME);
	  tween.Add("easetype", iTween.EaseType.easeInExpo);
	  tween.Add("oncomplete", "OnMorbotDropped");
	  // iTween calls OnMorbotDropped by name on this state's GameObject, so the method name must
	  // match the string.
	  tween.Add("oncompletetarget", this.gameObject);

	  iTween.MoveTo(m_HelicopterContext.Morbot.gameObject, tween);

    var tween2 = new Hashtable();  
    tween2.Add("scale", m_DropZoneSpot.transform.localScale);
    tween2.Add("time", RELEASE_MORBOTS_TIME);
    tween2.Add("easetype", iTween.EaseType.easeInExpo);

    iTween.ScaleTo(m_HelicopterContext.Morbot.gameObject, tween2);

    AudioManager.Instance.PlaySFX("TRBGRH_BL_MorbotsInHole");

	}

	protected virtual void OnMorbotDropped()
	{
    m_DropZone.Add(m_HelicopterContext.Morbot.gameObject, m_DropZoneSpot);

    m_HelicopterContext.Morbot.SetCurrentState(eMorbotsLiftStateId.DROPPED_STATE);

    // This runs after the drop-zone and state calls, because it clears the helicopter's morbot
    // reference that those calls read.
    m_HelicopterContext.OnMorbotDropped();

    m_NextStateID = eHelicopterStateId.IDLE_STATE;
    m_IsDone = true;
	}
}
