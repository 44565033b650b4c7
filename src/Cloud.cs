/*
 * Moves m_Cloud between two anchor transforms with linear iTween tweens. StartMovement picks the
 * target from m_GoRight, can first teleport to the opposite anchor, and calls MoveTo. Each tween's
 * completion callback starts the next leg, so the motion repeats until StopMovement cancels it by
 * name.
 */
using UnityEngine;
using System.Collections;

public class Cloud : MonoBehaviour
{
  public enum eCloudBehaviour
  {
    LOOP,
    PING_PONG
  }

  /// <summary>
  /// Tween name shared by MoveTo and StopMovement; StopMovement only cancels a tween tagged with
  /// this exact value.
  /// </summary>
  private const string CLOUD_MOVE_ID = "CloudMovementID";

  [SerializeField] protected GameObject m_Cloud                 = null;
  [SerializeField] protected eCloudBehaviour m_Behaviour        = eCloudBehaviour.PING_PONG;
  /// <summary>
  /// When true, the tween uses m_Speed as units per second instead of m_Duration as seconds, so
  /// anchor distance changes the travel time.
  /// </summary>
  [SerializeField] protected bool m_UseSpeed                    = false;
  [SerializeField] protected float m_Duration                   = 5;
  [SerializeField] protected float m_Speed                      = 100;
  [SerializeField] protected Transform m_LeftAnchor             = null;
  [SerializeField] protected Transform m_RightAnchor            = null;
  [SerializeField] protected bool m_GoRight                     = true;
  [SerializeField] protected bool m_SnapToAnchorAtStart         = false;
  [SerializeField] protected bool m_PlayOnAwake                 = false;

  protected void Awake()
  {
    if (m_PlayOnAwake)
    {
      StartMovement();
    }
  }

  public void StartMovement()
  {
    Vector3 finalPosition = (m_GoRight) ? m_RightAnchor.position : m_LeftAnchor.position;

    if (m_SnapToAnchorAtStart)
    {
      // force start from the opposite side
      Vector3 newPosition = (m_GoRight) ? m_LeftAnchor.position : m_RightAnchor.position;
      m_Cloud.transform.position = newPosition;
    }

    MoveTo(finalPosition);
  }

  public void StopMovement()
  {
    iTween.StopByName(m_Cloud, CLOUD_MOVE_ID);
  }

  protected void MoveTo(Vector3 finalPosition)
  {

    Hashtable hash = new Hashtable();
    hash.Add("name", CLOUD_MOVE_ID);
    hash.Add("position", finalPosition);
    if (m_UseSpeed)
    {
      hash.Add("speed", m_Speed);
    }
    else
    {
      hash.Add("time", m_Duration);
    }
    hash.Add("easetype", iTween.EaseType.linear);
    hash.Add("oncomplete", "OnCloudMovementEnded");
    // The callback is sent to this component's GameObject, not m_Cloud, so OnCloudMovementEnded
    // must stay on this script.
    hash.Add("oncompletetarget", gameObject);
    iTween.MoveTo(m_Cloud, hash);
  }

  protected void OnCloudMovementEnded()
  {
    if (m_Behaviour == eCloudBehaviour.PING_PONG)
    {
      // Flipping before picking the target sends each leg back toward the anchor it left from.
      m_GoRight = !m_GoRight;
      Vector3 nextPosition = (m_GoRight) ? m_RightAnchor.position : m_LeftAnchor.position;
      MoveTo(nextPosition);
    }
    else
    {
      // LOOP never changes m_GoRight: it snaps back to the starting anchor and repeats the same
      // direction.
      Vector3 newPosition = (m_GoRight) ? m_LeftAnchor.position : m_RightAnchor.position;
      Vector3 nextPosition = (m_GoRight) ? m_RightAnchor.position : m_LeftAnchor.position;
      m_Cloud.transform.position = newPosition;
      MoveTo(nextPosition);
    }
  }
}
