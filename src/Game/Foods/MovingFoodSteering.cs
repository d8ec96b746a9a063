/*
 * The steering group for moving food. Obstacle avoidance has priority. Only when it produces no
 * steering does the food evade its predator, or wander when no evade behaviour is set.
 * Look-where-going output is always added, so the food turns to face its motion in every case.
 */
using Game.Steering;
using Game.Steering.Behaviors;
using Game.Steering.Collisions;
using UnityEngine;

namespace Game.Foods
{
    public class MovingFoodSteering : SteeringGroup
    {
        private ObstacleAvoidance obstacleAvoidance;

        private Wander wander;

        private Evade evade;

        private LookWhereGoing lookWhereGoing;

        public MovingFoodSteering(MovingFoodEngine food)
        {
            CreateWanderBehavior(food);
            CreateObstacleAvoidanceBehavior(food);
            CreateLookWhereGoingBehavior(food);
        }

        private void CreateWanderBehavior(MovingFoodEngine food)
        {
            // Each food starts with its own random wander orientation, somewhere in 0 to 360.
            float orientation = Random.Range(0f, 360f);
            wander = new Wander(food.wanderOffset, food.wanderRadius, food.wanderRate, orientation);
        }

        private void CreateObstacleAvoidanceBehavior(MovingFoodEngine food)
        {
            // The ray angle, ray length, distance, lookahead and layers are copied from the engine
            // once, at construction.
            TripleRayCastCollisionDetector detector = new TripleRayCastCollisionDetector(food.avoidObstacleSideRaysAngle, food.avoidObstacleSideRaysLength);
            obstacleAvoidance = new ObstacleAvoidance(detector, food.avoidObstacleDistance, food.avoidObstacleLookahead, food.obstacleLayers);
        }

        private void CreateLookWhereGoingBehavior(MovingFoodEngine food)
        {
            lookWhereGoing = new LookWhereGoing(food.lookTargetRadius, food.lookSlowRadius, food.lookTimeToTarget);
        }

        public void SetEvadeBehavior(Evade evade)
        {
            // Passing null makes Calculate choose wander instead of evade.
            this.evade = evade;
        }

        public override SteeringOutput Calculate(MovingEntity entity)
        {
            SteeringOutput steering = obstacleAvoidance.GetSteering(entity);
            if (steering.isNone)
            {
                if (evade == null)
                {
                    steering = wander.GetSteering(entity);
                }
                else
                {
                    steering = evade.GetSteering(entity);
                }
            }
            // The sum combines the chosen movement steering with the look-where-going steering.
            return steering + lookWhereGoing.GetSteering(entity);
        }
    }
}
