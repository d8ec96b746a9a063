using UnityEngine;

namespace Core.Math
{
    /// <summary>
    /// Vector helpers on the xy plane.
    /// </summary>
    public static class VectorMath2D
    {
        /// <summary>
        /// The point turned counterclockwise about the origin by the angle in degrees; z is kept.
        /// </summary>
        public static Vector3 RotateAroundOrigin(Vector3 point, float degrees)
        {
            float radians = degrees * Mathf.Deg2Rad;
            float cos = Mathf.Cos(radians);
            float sin = Mathf.Sin(radians);
            return new Vector3(point.x * cos - point.y * sin, point.x * sin + point.y * cos, point.z);
        }
    }
}
