/*
 * Carries one unit's link back to its owning sequence and its position in that sequence. Init sets
 * the sequence, and SequenceData.GetNextUnitData fills in the index.
 */
using UnityEngine;


// DDA piece of data
public class UnitData
{
    protected SequenceData m_SequenceData;
    public SequenceData SequenceData
    {
        get
        {
            return m_SequenceData;
        }
    }

    protected int m_UnitIndexInSequence = 0;
    public int UnitIndexInSequence
    {
        get
        {
            return m_UnitIndexInSequence;
        }
        set
        {
            m_UnitIndexInSequence = value;
        }
    }

    public virtual void Init(SequenceData sequenceData)
    {
        m_SequenceData = sequenceData;
    }
}
