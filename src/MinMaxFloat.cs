/*
 * Serializable float pair whose two ends are set by the constructor or the Inspector and are only
 * read afterwards.
 */
using System;
using UnityEngine;

/// <summary>
/// A float range.
/// </summary>
[Serializable]
public struct MinMaxFloat
{
    [SerializeField]
    private float m_Min;
    [SerializeField]
    private float m_Max;

    public MinMaxFloat(float min, float max)
    {
        m_Min = min;
        m_Max = max;
    }

    public float Min
    {
        get { return m_Min; }
    }

    public float Max
    {
        get { return m_Max; }
    }
}
