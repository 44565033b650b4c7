using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bezier curve through its control points (local to the object, m_Points). PreCalculatePoints
/// samples m_Resolution + 1 world points along it into PathWorldPoints. A place on the path is its
/// curve parameter, from 0 (first point) to 1 (last point).
/// </summary>
public class BezierPath : MonoBehaviour
{
    [SerializeField]
    protected List<Vector3> m_Points = new List<Vector3>();

    [SerializeField]
    protected int m_Resolution = 20;

    private List<Vector3> m_PathWorldPoints = new List<Vector3>();

    public List<Vector3> Points
    {
        get { return m_Points; }
    }

    /// <summary>
    /// Calculated on first use when PreCalculatePoints has not run yet. The same list is refilled
    /// by each PreCalculatePoints.
    /// </summary>
    public List<Vector3> PathWorldPoints
    {
        get
        {
            if (m_PathWorldPoints.Count == 0)
            {
                PreCalculatePoints();
            }

            return m_PathWorldPoints;
        }
    }

    public void PreCalculatePoints()
    {
        m_PathWorldPoints.Clear();

        if (m_Points.Count == 0)
        {
            return;
        }

        int steps = Mathf.Max(1, m_Resolution);
        for (int i = 0; i <= steps; i++)
        {
            m_PathWorldPoints.Add(GetPointOnPath((float)i / steps));
        }
    }

    public Vector3 GetPointOnPath(float t)
    {
        if (m_Points.Count == 0)
        {
            return transform.position;
        }

        Vector3[] points = m_Points.ToArray();
        t = Mathf.Clamp01(t);

        for (int count = points.Length - 1; count > 0; count--)
        {
            for (int i = 0; i < count; i++)
            {
                points[i] = Vector3.Lerp(points[i], points[i + 1], t);
            }
        }

        return transform.TransformPoint(points[0]);
    }

    /// <summary>
    /// The curve parameter of the place on the path nearest to the world position.
    /// </summary>
    public float GetNearestPoint(Vector3 position)
    {
        List<Vector3> path = PathWorldPoints;
        if (path.Count < 2)
        {
            return 0f;
        }

        float nearest = 0f;
        float nearestDistance = float.MaxValue;
        int segments = path.Count - 1;

        for (int i = 0; i < segments; i++)
        {
            Vector3 segment = path[i + 1] - path[i];
            float along = segment.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(position - path[i], segment) / segment.sqrMagnitude) : 0f;
            float distance = (path[i] + segment * along - position).sqrMagnitude;

            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = (i + along) / segments;
            }
        }

        return nearest;
    }
}
