using Game.Steering.Targets;
using UnityEngine;

namespace Game.Steering.Behaviors
{
    /// <summary>
    /// Flees from where the target will be, predicting its position from its velocity.
    /// </summary>
    public class Evade
    {
        private MovingTarget target;

        private float maxPredictionTime;

        public Evade(MovingTarget target, float maxPredictionTime)
        {
            this.target = target;
            this.maxPredictionTime = maxPredictionTime;
        }

        /// <summary>
        /// The prediction looks as far ahead as the entity needs to cover the distance at its
        /// current speed, and no further than maxPredictionTime.
        /// </summary>
        public SteeringOutput GetSteering(MovingEntity entity)
        {
            Vector2 position = entity.position;
            Vector2 targetPosition = target.position;
            float distance = (targetPosition - position).magnitude;
            float speed = entity.velocity.magnitude;
            float prediction = maxPredictionTime;
            if (speed > distance / maxPredictionTime)
            {
                prediction = distance / speed;
            }
            Vector2 predicted = target.position + target.velocity * prediction;
            Vector2 away = position - predicted;
            return new SteeringOutput(away.normalized * entity.maxAcceleration, 0);
        }
    }
}
