/*
 * Maps the four diagonal directions to 90-degree quadrants. North-east and south-east share the
 * bound 0.1 rather than 0.
 */
using UnityEngine;
using Utilities;

namespace PuppetAnimation
{
    public class QuadrantAnglePreset
    {
        public readonly DirectionAnglesDictionary m_Directions = new DirectionAnglesDictionary
        {
            { eDirections.NORTH_EAST, new AngleSegment(0.1f, 90)},
            { eDirections.NORTH_WEST, new AngleSegment(90, 180)},
            { eDirections.SOUTH_WEST, new AngleSegment(180, 270)},
            { eDirections.SOUTH_EAST, new AngleSegment(-90, 0.1f)}
        };
    }
}
