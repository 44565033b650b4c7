/*
 * Runs a chain of iTween moves in which each tween's oncomplete message names the next step. The
 * helicopter flies over the human, the hook drops, the human is attached to HumanAnchor, the hook
 * rises, and the state then finishes with IDLE as its next state. iTween sends the message by name
 * to this state's gameObject, so renaming a handler breaks the chain unless its string changes
 * with it. Each hook step stops the previous hook audio loop and starts the next one.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Human lift sequence: fly over the human, lower the hook, hang the human on it, raise the hook to
/// its lifted height, then go idle.
/// </summary>
public class HelicopterLiftingState : HelicopterState
{
  protected const float MOVE_TO_HUMAN_TIME = 0.45f;

  public override void OnBegin()
  {
    base.OnBegin();

    MoveHelicopterOnTopOfHuman();
  }

  // Protected

  protected virtual void MoveHelicopterOnTopOfHuman()
  {
    Transform human = m_HelicopterContext.Human.transform;

    // The target is raised by the helicopter-to-dropped-anchor distance so the lowered hook reaches
    // the human.
    var tween = new Hashtable();
    // Only x and y change, because z stays the helicopter's own. For example, a human at y 2 and
    // an anchor distance of 3 give a target y of 5.
    tween.Add("position", new Vector3(human.position.x, human.position.y + m_HelicopterContext.DistanceBetweenTransformAndHookDroppedAnchor(), m_HelicopterContext.transform.position.z));
    // Using "time" makes the flight always take 0.45 s, whatever the distance, unlike MoveHook,
    // which uses a speed.
    tween.Add("time", MOVE_TO_HUMAN_TIME);
    tween.Add("easetype", iTween.EaseType.easeInOutQuad);
    tween.Add("oncomplete", "OnHelicopterOnTopOfHuman");
    tween.Add("oncompletetarget", gameObject);

    iTween.MoveTo(m_HelicopterContext.gameObject, tween);
  }

  protected virtual void OnHelicopterOnTopOfHuman()
  {
    MoveHook(m_HelicopterContext.HookDroppedAnchor, "OnHookDroppedDown");

    AudioManager.Instance.PlayLoopingSFX("TRBGRH_BL_HookDown_LOOP", "TRBGRH_BL_HookDown_START", "TRBGRH_BL_HookDown_LOOP", "TRBGRH_BL_HookDown_END", 1.0f);
  }

  protected virtual void OnHookDroppedDown()
  {
    HumanContext human = m_HelicopterContext.Human;

    human.OnMounting();
    // After the human is parented, it moves with HumanAnchor. Zeroing the local position and
    // rotation seats it exactly on the anchor.
    human.transform.parent = m_HelicopterContext.HumanAnchor;
    human.transform.localPosition = Vector3.zero;
    human.transform.localEulerAngles = Vector3.zero;

    MoveHook(m_HelicopterContext.HookLiftedAnchor, "OnHookLiftedUp");

    AudioManager.Instance.StopLoopingSFX("TRBGRH_BL_HookDown_LOOP");
    AudioManager.Instance.PlayLoopingSFX("TRBGRH_BL_HookUp_LOOP", "TRBGRH_BL_HookUp_START", "TRBGRH_BL_HookUp_LOOP", "TRBGRH_BL_HookUp_END", 1.0f);
  }

  protected virtual void OnHookLiftedUp()
  {
    m_HelicopterContext.OnHumanLifted();
    m_HelicopterContext.LiftController.ShowGPSArrow();

    m_NextStateID = eHelicopterStateId.IDLE_STATE;
    m_IsDone = true;

    AudioManager.Instance.StopLoopingSFX("TRBGRH_BL_HookUp_LOOP");
  }

  protected void MoveHook(Transform anchor, string onComplete)
  {
    GameObject hook = m_HelicopterContext.Hook;

    var tween = new Hashtable();
    // Only the anchor's height is used, so the hook moves straight up or down. With "speed", the
    // duration grows with the distance.
    tween.Add("position", new Vector3(hook.transform.position.x, anchor.position.y, hook.transform.position.z));
    tween.Add("speed", m_HelicopterContext.HookMovementSpeed);
    tween.Add("easetype", iTween.EaseType.easeInOutQuad);
    tween.Add("oncomplete", onComplete);
    tween.Add("oncompletetarget", gameObject);

    iTween.MoveTo(hook, tween);
  }
}
