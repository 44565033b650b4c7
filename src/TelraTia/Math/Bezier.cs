using UnityEngine;

namespace TelraTia.Math
{
    public static class Bezier
    {
        /// <summary>
        /// Point at t on the quadratic curve from p0 to p2 pulled toward p1.
        /// </summary>
        public static Vector3 Quadratic(float t, Vector3 p0, Vector3 p1, Vector3 p2)
        {
            float u = 1f - t;
            return (u * u * p0) + (2f * u * t * p1) + (t * t * p2);
        }
    }
}
