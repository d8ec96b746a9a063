using Core;
using UnityEngine;

namespace Game.Steering
{
    /// <summary>
    /// An entity moved by its steering group: each physics step the group's output is applied to
    /// the body within the entity's limits.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public abstract class MovingEntity : GameEntity2D
    {
        private Rigidbody2D body;

        public abstract float maxSpeed { get; }

        public abstract float maxAcceleration { get; }

        /// <summary>
        /// Degrees per second.
        /// </summary>
        public abstract float maxAngularSpeed { get; }

        /// <summary>
        /// Degrees per second squared.
        /// </summary>
        public abstract float maxAngularAcceleration { get; }

        /// <summary>
        /// Nothing is applied while this is null.
        /// </summary>
        public abstract SteeringGroup steering { get; }

        public Vector3 velocity
        {
            get
            {
                return body.velocity;
            }
        }

        /// <summary>
        /// Degrees per second, counter-clockwise positive.
        /// </summary>
        public float angularVelocity
        {
            get
            {
                return body.angularVelocity;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            body = GetComponent<Rigidbody2D>();
        }

        private void FixedUpdate()
        {
            if (steering == null)
            {
                return;
            }
            SteeringOutput output = steering.Calculate(this);
            Vector2 linear = Vector2.ClampMagnitude(output.linear, maxAcceleration);
            body.velocity = Vector2.ClampMagnitude(body.velocity + linear * Time.fixedDeltaTime, maxSpeed);
            float angular = Mathf.Clamp(output.angular, -maxAngularAcceleration, maxAngularAcceleration);
            body.angularVelocity = Mathf.Clamp(body.angularVelocity + angular * Time.fixedDeltaTime, -maxAngularSpeed, maxAngularSpeed);
        }
    }
}
