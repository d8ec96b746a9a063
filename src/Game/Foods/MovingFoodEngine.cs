/*
 * Movement component for moving food, built on MovingEntity. Speed and acceleration limits come
 * from shared Config values, so every moving food has the same limits. Awake builds a
 * MovingFoodSteering from this component's inspector settings, so later changes to the wander,
 * avoidance and look fields do not reach an existing instance. The brain switches the steering
 * between wandering and evading a predator.
 */
using Game.Steering;
using Game.Steering.Behaviors;
using UnityEngine;

namespace Game.Foods
{
    public class MovingFoodEngine : MovingEntity
    {
        [Header("Evade Behavior Settings")]
        [Tooltip("The maximum time to predict the ship position to evade.")]
        public float evadeMaxPredictionTime;

        [Tooltip("The layers the obstacles are located.")]
        public LayerMask obstacleLayers;

        [Tooltip("The length of the side rays to check for collisions.")]
        public float avoidObstacleSideRaysLength;

        [Tooltip("The angle between the side rays to check for collisions.")]
        public float avoidObstacleSideRaysAngle;

        /// <summary>
        /// Exposed through the steering property; the brain changes it only through the two switch
        /// methods.
        /// </summary>
        private MovingFoodSteering steeringCombination;

        [Header("Wander Behavior Settings")]
        [Tooltip("The offset of the wander circle.")]
        public float wanderOffset = 10;

        [Tooltip("The radius of the wander circle.")]
        public float wanderRadius = 3;

        [Tooltip("The maximum rate at which the wander orientation can change.")]
        [Range(0, 359)]
        public float wanderRate = 20;

        [Header("Obstacle Avoidance Behavior Settings")]
        [Tooltip("The minimum distance to the obstacle. Should be greater than the entity radius.")]
        public float avoidObstacleDistance = 5;

        [Tooltip("The distance to look ahead for a collision.")]
        public float avoidObstacleLookahead = 3;

        [Header("Look Where Going Behavior Settings")]
        [Tooltip("The radius for arriving at the velocity orientation.")]
        public float lookTargetRadius = 1;

        [Tooltip("The radius to beginning the slow down while matching the velocity orientation.")]
        public float lookSlowRadius = 5;

        [Tooltip("The time over wich to achieve the velocity orientation after the slow down start.")]
        public float lookTimeToTarget = 4;

        public override float maxSpeed
        {
            get
            {
                return Config.main.movingFoodMaxSpeed;
            }
        }

        public override float maxAcceleration
        {
            get
            {
                return Config.main.movingFoodMaxAcceleration;
            }
        }

        public override float maxAngularSpeed
        {
            get
            {
                return Config.main.movingFoodMaxAngularSpeed;
            }
        }

        public override float maxAngularAcceleration
        {
            get
            {
                return Config.main.movingFoodMaxAngularAcceleration;
            }
        }

        public override SteeringGroup steering
        {
            get
            {
                return steeringCombination;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Must follow base.Awake and read the serialized fields here; the steering copies
            // those values into its behaviours.
            steeringCombination = new MovingFoodSteering(this);
        }

        public void SwitchToWanderBehavior()
        {
            // Clearing the evade behaviour lets MovingFoodSteering fall back to wandering.
            steeringCombination.SetEvadeBehavior(null);
        }

        public void SwitchToEvadeBehavior(PredatorMovingTarget predator)
        {
            Evade evade = new Evade(predator, evadeMaxPredictionTime);
            steeringCombination.SetEvadeBehavior(evade);
        }
    }
}
