using UnityEngine;

namespace Game.Steering.Collisions
{
    /// <summary>
    /// Seeks a point avoidDistance away from the obstacle ahead, along the hit surface's normal.
    /// </summary>
    public class ObstacleAvoidance
    {
        private TripleRayCastCollisionDetector detector;

        private float avoidDistance;

        private float lookahead;

        private LayerMask layers;

        public ObstacleAvoidance(TripleRayCastCollisionDetector detector, float avoidDistance, float lookahead, LayerMask layers)
        {
            this.detector = detector;
            this.avoidDistance = avoidDistance;
            this.lookahead = lookahead;
            this.layers = layers;
        }

        /// <summary>
        /// None when the entity stands still or no ray hits an obstacle.
        /// </summary>
        public SteeringOutput GetSteering(MovingEntity entity)
        {
            Vector2 velocity = entity.velocity;
            if (velocity == Vector2.zero)
            {
                return new SteeringOutput();
            }
            Vector2 position = entity.position;
            RaycastHit2D hit = detector.GetCollision(position, velocity.normalized * lookahead, layers);
            if (hit.collider == null)
            {
                return new SteeringOutput();
            }
            Vector2 target = hit.point + hit.normal * avoidDistance;
            return new SteeringOutput((target - position).normalized * entity.maxAcceleration, 0);
        }
    }
}
