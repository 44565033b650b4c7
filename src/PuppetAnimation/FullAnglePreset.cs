/*
 * Splits the full circle into eight 45-degree segments, one for each compass direction, in
 * increasing angle from east through north.
 */
using UnityEngine;
using Utilities;

namespace PuppetAnimation
{
    public class FullAnglePreset
    {
        /// <summary>
        /// East runs from -22.5 to 22.5, so its segment covers 0 with no bound above 360. Each
        /// later segment starts where the previous one ends.
        /// </summary>
        public readonly DirectionAnglesDictionary m_Directions = new DirectionAnglesDictionary
        {
            { eDirections.EAST, new AngleSegment(-22.5f, 22.5f)},
            { eDirections.NORTH_EAST, new AngleSegment(22.5f, 67.5f)},
            { eDirections.NORTH, new AngleSegment(67.5f, 112.5f)},
            { eDirections.NORTH_WEST, new AngleSegment(112.5f, 157.5f)},
            { eDirections.WEST, new AngleSegment(157.5f, 202.5f)},
            { eDirections.SOUTH_WEST, new AngleSegment(202.5f, 247.5f)},
            { eDirections.SOUTH, new AngleSegment(247.5f, 292.5f)},
            { eDirections.SOUTH_EAST, new AngleSegment(292.5f, 337.5f)}
        };
    }
}
