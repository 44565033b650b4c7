/*
 * Holds an ordered list of unit data with a cursor that hands the entries out one at a time.
 * IsCompleted reports when the cursor has passed the last entry, and Reset rewinds the cursor
 * without clearing the list.
 */
using System.Collections.Generic;


// Contains the units and all needed informations
public class SequenceData
{
    protected int m_CurrentUnitIndex = 0;
    public bool IsCompleted
    {
        get
        {
            return m_CurrentUnitIndex >= m_UnitDatas.Count;
        }
    }
    protected List<UnitData> m_UnitDatas = new List<UnitData>();
    public List<UnitData> UnitDatas {
        get
        {
            return m_UnitDatas;
        }
    }
    public int CurrentUnitIndex {
        get
        {
            return m_CurrentUnitIndex;
        }
    }
    protected string m_Name = "UNASSIGNED";
    public string Name
    {
        get
        {
            return m_Name;
        }
        set
        {
            m_Name = value;
        }
    }

    public virtual void Reset()
    {
        m_CurrentUnitIndex = 0;
    }
    /// <summary>
    /// Stamps the entry with its position, then advances the cursor. Call this only while
    /// IsCompleted is false, because the list indexer throws past the end.
    /// </summary>
    public virtual UnitData GetNextUnitData()
    {
        UnitData result = m_UnitDatas[m_CurrentUnitIndex];
        result.UnitIndexInSequence = m_CurrentUnitIndex;
        ++m_CurrentUnitIndex;
        return result;
    }
    public virtual void AddUnitData(UnitData unitData)
    {
        m_UnitDatas.Add(unitData);
    }
}
