using UnityEngine;

namespace Game.Steering.Behaviors
{
    /// <summary>
    /// Seeks a target that drifts at random around a circle held ahead of the entity.
    /// </summary>
    public class Wander
    {
        private float offset;

        private float radius;

        private float rate;

        /// <summary>
        /// The target's angle on the circle in degrees, relative to the entity's orientation.
        /// </summary>
        private float wanderOrientation;

        public Wander(float offset, float radius, float rate, float orientation)
        {
            this.offset = offset;
            this.radius = radius;
            this.rate = rate;
            wanderOrientation = orientation;
        }

        /// <summary>
        /// Each call moves the target by at most rate degrees, small changes being the likeliest.
        /// </summary>
        public SteeringOutput GetSteering(MovingEntity entity)
        {
            wanderOrientation += (Random.value - Random.value) * rate;
            Vector3 onCircle = Quaternion.Euler(0, 0, wanderOrientation) * entity.forward;
            Vector2 direction = entity.forward * offset + onCircle * radius;
            return new SteeringOutput(direction.normalized * entity.maxAcceleration, 0);
        }
    }
}
