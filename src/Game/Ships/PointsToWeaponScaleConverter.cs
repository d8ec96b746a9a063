/*
 * Maps points linearly to a weapon scale from 1 to 4.7, capped at 3000 points; for example, 1500
 * points give 2.85.
 */
using UnityEngine;

namespace Game.Ships
{
    public class PointsToWeaponScaleConverter : MonoBehaviour
    {
        public float GetScale(Core.Security.EncryptedInt points)
        {
            var maxPoints = 3000;
            var multiplier = 3.7f;
            var cappedPoints = points.value <= maxPoints ? points.value : maxPoints;
            return 1 + ((cappedPoints * multiplier) / maxPoints);
        }
    }
}
