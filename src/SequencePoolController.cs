using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of the buildings units dress themselves with; buildings handed out are returned as its
/// children.
/// </summary>
public class SequencePoolController : SingletonComponent<SequencePoolController>
{
    [SerializeField] protected List<Building> m_Buildings = new List<Building>();

    private int m_NextBuildingIndex;

    protected virtual void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        if (m_Buildings.Count == 0)
        {
            m_Buildings.AddRange(GetComponentsInChildren<Building>(true));
        }
    }

    /// <summary>
    /// Goes round the pool from the last building handed out; when all are in use, a copy of one
    /// joins the pool.
    /// </summary>
    public Building GetNextAvailableBuilding()
    {
        for (int i = 0; i < m_Buildings.Count; i++)
        {
            Building building = m_Buildings[(m_NextBuildingIndex + i) % m_Buildings.Count];
            if (building.IsAvailable)
            {
                m_NextBuildingIndex = (m_NextBuildingIndex + i + 1) % m_Buildings.Count;
                return building;
            }
        }

        Building copy = Instantiate(m_Buildings[m_NextBuildingIndex], transform);
        m_Buildings.Add(copy);
        return copy;
    }
}
