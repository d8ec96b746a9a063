/*
 * Drives steering on bare entities with fixed limits: a speed of 2, an acceleration of 4, an
 * angular speed of 90 and an angular acceleration of 180. It checks that Evade flees where the
 * predator will be, that obstacle avoidance replaces wander once a ray hits a wall, and that the
 * physics step holds each limit over frames. Push asks for far more than any limit, so each
 * observed value is a clamp.
 */
using Game;
using Game.Foods;
using Game.Steering;
using Game.Steering.Behaviors;
using Game.Steering.Collisions;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SteeringTests
    {
        /// <summary>
        /// Push asks for a linear 1000 and an angular 10000, so only Mover's limits decide the
        /// result.
        /// </summary>
        class Push : SteeringGroup
        {
            public override SteeringOutput Calculate(MovingEntity entity)
            {
                return new SteeringOutput(new Vector2(1000, 0), 10000);
            }
        }

        class Mover : MovingEntity
        {
            public SteeringGroup group;
            public override float maxSpeed => 2;
            public override float maxAcceleration => 4;
            public override float maxAngularSpeed => 90;
            public override float maxAngularAcceleration => 180;
            public override SteeringGroup steering => group;
        }

        [Fact]
        public void EvadeFleesThePredictedPosition()
        {
            Host.Reset();
            Mover mover = new GameObject("mover").AddComponent<Mover>();
            Rigidbody2D predator = new GameObject("ship").AddComponent<Rigidbody2D>();
            predator.position = new Vector2(1, 0);
            predator.velocity = new Vector2(0, 10);
            // Standing still, the entity looks the whole second ahead: the ship will be at (1, 10).
            Vector2 linear = new Evade(new PredatorMovingTarget(predator), 1).GetSteering(mover).linear;
            // The predicted predator position is (1, 10), so fleeing from the origin points along
            // (-1, -10), scaled to the maximum acceleration of 4.
            Vector2 away = new Vector2(-1, -10).normalized * 4;
            Assert.True((linear - away).magnitude < 1e-4f, linear.ToString());
        }

        [Fact]
        public void AvoidanceReplacesWanderWhenARayHits()
        {
            Host.Reset();
            new GameObject("config").AddComponent<Config>();
            MovingFoodEngine food = new GameObject("food").AddComponent<MovingFoodEngine>();
            food.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
            // The food's rays and the avoidance detector test only layer 8, the layer the wall is
            // put on later.
            food.obstacleLayers = 1 << 8;
            food.avoidObstacleSideRaysAngle = 90;
            food.avoidObstacleSideRaysLength = 3;
            MovingFoodSteering steering = new MovingFoodSteering(food);

            ObstacleAvoidance avoidance = new ObstacleAvoidance(new TripleRayCastCollisionDetector(90, 3), 5, 3, 1 << 8);
            // With no wall yet nothing is hit, so avoidance gives no steering.
            Assert.True(avoidance.GetSteering(food).isNone);
            // Wander seeks a point on a circle of radius 3 held 10 ahead, so it keeps going forward.
            Assert.True(steering.Calculate(food).linear.x > 0);

            GameObject wall = new GameObject("wall");
            wall.layer = 8;
            wall.transform.position = new Vector3(3, 0);
            wall.AddComponent<BoxCollider2D>();
            // Hit at (2.5, 0) with normal (-1, 0): the target is avoidObstacleDistance (5) behind it.
            Assert.True(steering.Calculate(food).linear.x < -Config.main.movingFoodMaxAcceleration + 1e-4f);
        }

        [Fact]
        public void LimitsHoldOverFrames()
        {
            Host.Reset();
            Mover mover = new GameObject("mover").AddComponent<Mover>();
            mover.group = new Push();
            mover.GetComponent<Rigidbody2D>().angularDrag = 0;
            Host.Frame();
            // One frame of 0.02 s gives 4 × 0.02 = 0.08 speed and 180 × 0.02 = 3.6 angular speed.
            // After two seconds both stop at their caps of 2 and 90.
            Assert.Equal(4 * 0.02f, mover.velocity.x, 4);
            Assert.Equal(180 * 0.02f, mover.angularVelocity, 4);
            Host.Run(2);
            Assert.Equal(2, mover.velocity.magnitude, 4);
            Assert.Equal(90, mover.angularVelocity, 4);
        }
    }
}
