using UnityEngine;

namespace Game.Steering.Behaviors
{
    /// <summary>
    /// Turns the entity to the direction of its velocity, slowing the turn down near it.
    /// </summary>
    public class LookWhereGoing
    {
        private float targetRadius;

        private float slowRadius;

        private float timeToTarget;

        /// <summary>
        /// The radii are angles in degrees.
        /// </summary>
        public LookWhereGoing(float targetRadius, float slowRadius, float timeToTarget)
        {
            this.targetRadius = targetRadius;
            this.slowRadius = slowRadius;
            this.timeToTarget = timeToTarget;
        }

        /// <summary>
        /// None while standing still or within targetRadius of the velocity direction. Otherwise
        /// the angular speed is driven to the maximum, scaled down inside slowRadius.
        /// </summary>
        public SteeringOutput GetSteering(MovingEntity entity)
        {
            Vector3 velocity = entity.velocity;
            if (velocity == Vector3.zero)
            {
                return new SteeringOutput();
            }
            float rotation = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg - entity.orientation;
            // Wrapped to [-180, 180) so the entity turns the short way.
            rotation = (rotation % 360 + 540) % 360 - 180;
            float size = Mathf.Abs(rotation);
            if (size < targetRadius)
            {
                return new SteeringOutput();
            }
            float targetSpeed = entity.maxAngularSpeed;
            if (size < slowRadius)
            {
                targetSpeed = entity.maxAngularSpeed * size / slowRadius;
            }
            targetSpeed *= Mathf.Sign(rotation);
            return new SteeringOutput(Vector2.zero, (targetSpeed - entity.angularVelocity) / timeToTarget);
        }
    }
}
