/*
 * Serializable class holding an editable int range and drawing random values from it.
 */
using System;
using UnityEngine;

/// <summary>
/// An int range, both ends included.
/// </summary>
[Serializable]
public class MinMaxInt
{
    [SerializeField]
    private int m_Min;
    [SerializeField]
    private int m_Max;

    public MinMaxInt(int min, int max)
    {
        m_Min = min;
        m_Max = max;
    }

    public int Min
    {
        get { return m_Min; }
        set { m_Min = value; }
    }

    public int Max
    {
        get { return m_Max; }
        set { m_Max = value; }
    }

    public int GetRandomValue()
    {
        // Random.Range with ints excludes its upper end, hence the +1: Min 2 and Max 5 call
        // Range(2, 6), which returns one of 2 to 5.
        return UnityEngine.Random.Range(m_Min, m_Max + 1);
    }
}
