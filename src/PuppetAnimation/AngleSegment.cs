/*
 * Holds a serializable pair of minimum and maximum angles in degrees.
 */
using UnityEngine;
using System;

namespace PuppetAnimation
{
    [Serializable]
    public class AngleSegment
    {
        public float m_MinAngle;
        public float m_MaxAngle;

        public AngleSegment()
        {
        }

        public AngleSegment(float min, float max)
        {
            // Values above 360 become 360 minus the value, so 400 turns into -40. Out-of-order
            // bounds only log a warning and are still stored.
            min = min <= 360 ? min : 360 - min;
            max = max <= 360 ? max : 360 - max;
            if (min > max)
                Debug.LogWarning("min should be smaller than max angle");
            m_MinAngle = min;
            m_MaxAngle = max;
        }
    }
}
