/*
 * Holds one flight lane's anchor points and Bezier path for morbots.
 */
using UnityEngine;

public class MorbotSprayLine : MonoBehaviour
{
  [SerializeField]  protected     Transform       m_OffScreenAnchor;
  [SerializeField]  protected     Transform       m_ShootingAnchor;
  [SerializeField]  protected     BezierPath      m_FlyingPath;
  [SerializeField]  protected     Transform       m_StopShootingAnchor;

  public Transform  OffScreenAnchor   { get { return m_OffScreenAnchor; } }
  public Transform  ShootingAnchor    { get { return m_ShootingAnchor; } }
  public Transform  StopShootingAnchor   { get { return m_StopShootingAnchor; } }
  public Vector3[]  FlyPath
  {
    get
    {
      // Each read of FlyPath recalculates the path points and returns a new array copy of them.
      m_FlyingPath.PreCalculatePoints();
      return m_FlyingPath.PathWorldPoints.ToArray();
    }
  }
}
