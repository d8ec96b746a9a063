using UnityEngine;

namespace Game.Steering
{
    /// <summary>
    /// What a steering behaviour asks for: a linear acceleration and an angular acceleration in
    /// degrees per second squared.
    /// </summary>
    public struct SteeringOutput
    {
        public Vector2 linear;

        public float angular;

        public SteeringOutput(Vector2 linear, float angular)
        {
            this.linear = linear;
            this.angular = angular;
        }

        /// <summary>
        /// True when the behaviour asks for nothing, e.g. obstacle avoidance with nothing ahead.
        /// </summary>
        public bool isNone
        {
            get
            {
                return linear == Vector2.zero && angular == 0;
            }
        }

        public static SteeringOutput operator +(SteeringOutput a, SteeringOutput b)
        {
            return new SteeringOutput(a.linear + b.linear, a.angular + b.angular);
        }
    }
}
