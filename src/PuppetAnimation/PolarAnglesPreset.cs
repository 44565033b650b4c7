/*
 * Splits the circle into four 90-degree segments centred on east, north, west and south, with east
 * running from -45 to 45.
 */
using UnityEngine;
using Utilities;

namespace PuppetAnimation
{
    public class PolarAnglesPreset
    {
        public readonly DirectionAnglesDictionary m_Directions = new DirectionAnglesDictionary
        {
            { eDirections.NORTH, new AngleSegment(45, 135)},
            { eDirections.WEST, new AngleSegment(135, 225)},
            { eDirections.SOUTH, new AngleSegment(225, 315)},
            { eDirections.EAST, new AngleSegment(-45, 45)}
        };
    }
}
