/*
 * One square cell of the play field, holding its obstacles and keeping food topped up inside it.
 * MovingArea instantiates it, and Awake caches the required BoxCollider2D. MovingArea then calls
 * Setup, which stores the belt, reparents the zone, builds two food distributors, sizes the
 * collider, derives shrunken food and obstacle bounds, and spawns both obstacle layouts. Start
 * runs after Setup and launches each distributor's endless respawn coroutine on this component, so
 * respawning stops with the zone. The nested distributors share one counting and respawn loop and
 * differ only in their timing settings and their spawner call.
 */
using Core;
using Game.Foods;
using System;
using System.Collections;
using UnityEngine;

namespace Game.Field
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class MovingAreaZone : MonoBehaviour
    {
        [Tooltip("The prefab to instantiate the game obstacle.")]
        public Obstacle obstaclePrefab;

        private StaticFoodDistributor staticFoodDistributor;

        private MovingFoodDistributor movingFoodDistributor;

        private Bounds foodBounds;

        private Bounds obstaclesBounds;

        [Tooltip("The area bounds offset to prevent the food creation on the area bound.")]
        public float foodBoundsOffset = 6;

        [Tooltip("The area bounds offset to prevent the obstacles creation on the area bound.")]
        public float obstaclesBoundsOffset = 20;

        [Tooltip("The prefab to instantiate the game obstacle.")]
        public Obstacle movingObstaclePrefab;

        public BoxCollider2D boxCollider { get; private set; }

        public int beltNo { get; private set; }
        private void Awake()
        {
            boxCollider = GetComponent<BoxCollider2D>();
        }

        private void Start()
        {
            staticFoodDistributor.StartDistribution();
            movingFoodDistributor.StartDistribution();
        }

        public void Setup(int beltNo, Vector3 zoneSize, MovingAreaZoneObstaclesScheme staticObstacleScheme, MovingAreaZoneObstaclesScheme movingObstacleScheme, Transform parent)
        {
            this.beltNo = beltNo;
            transform.parent = parent;
            // Must run before Start, which calls StartDistribution on both distributors created
            // here.
            CreateFoodDistributors();
            // Sets the collider size and the derived bounds, so it must come before the obstacle
            // calls that place obstacles inside obstaclesBounds.
            ExpandBounds(zoneSize);
            CreateObstacle(obstaclePrefab, staticObstacleScheme);
            CreateObstacle(movingObstaclePrefab, movingObstacleScheme);
        }

        private void CreateObstacle(Obstacle currentObstaclePrefab, MovingAreaZoneObstaclesScheme obstacleScheme)
        {
            // Each call makes its own "Obstacles" child, so a zone ends up with two, one per
            // scheme.
            GameObject obstaclesParent = new GameObject("Obstacles");
            obstaclesParent.transform.parent = transform;
            obstacleScheme.CreateObstacles(currentObstaclePrefab, obstaclesBounds, obstaclesParent.transform);

        }

        private void CreateFoodDistributors()
        {
            float multiplier = 1;
            // With the multiplier at 1, the range is one hundredth of the configured static
            // amounts, truncated; 250 and 900 give 2 and 9. The moving distributor receives this
            // same static-derived range.
            int minFoodAmount = (int)(Config.main.minStaticFoodAmount * multiplier / 100);
            int maxFoodAmount = (int)(Config.main.maxStaticFoodAmount * multiplier / 100);
            staticFoodDistributor = new StaticFoodDistributor(this, minFoodAmount, maxFoodAmount);
            movingFoodDistributor = new MovingFoodDistributor(this, minFoodAmount, maxFoodAmount);
        }

        private void ExpandBounds(Vector3 boundsSize)
        {
            boxCollider.size = boundsSize;
            // Both bounds start from the collider's bounds and shrink, because Expand with a
            // negative amount reduces the total size by that amount. A 100-unit zone gives 94-unit
            // food bounds and 80-unit obstacle bounds.
            foodBounds = boxCollider.bounds;
            foodBounds.Expand(-foodBoundsOffset);
            obstaclesBounds = boxCollider.bounds;
            obstaclesBounds.Expand(-obstaclesBoundsOffset);
        }

        /// <summary>
        /// Keeps one zone's food count near a random target. The loop spawns the shortfall, waits a
        /// random cooldown, and repeats for as long as the zone's coroutine runs.
        /// </summary>
        private abstract class FoodDistributor
        {
            private MovingAreaZone zone;

            private int minFoodAmount;

            private int maxFoodAmount;

            /// <summary>
            /// Live count of food this distributor placed and that has not yet been eaten.
            /// </summary>
            private int totalFood;

            protected FoodDistributor(MovingAreaZone zone, int minAmount, int maxAmount)
            {
                this.zone = zone;
                minFoodAmount = minAmount;
                maxFoodAmount = maxAmount;
            }

            public void StartDistribution()
            {
                zone.StartCoroutine(RespawnFood());
            }

            protected abstract float minFoodUpdateRate { get; }

            protected abstract float maxFoodUpdateRate { get; }

            protected abstract Food SpawnFoodInstance(Bounds foodBounds);

            private void SpawnFood(int amount)
            {
                for (int i = 0; i < amount; i++)
                {
                    // The spawner returns null when its pool has nothing to hand out; such slots
                    // are neither placed nor counted.
                    Food food = SpawnFoodInstance(zone.foodBounds);
                    if (food != null)
                    {
                        AddFood(food);
                    }
                }
            }

            private void AddFood(Food food)
            {
                totalFood++;
                // Moves the food under this zone; the pool's own eaten handler moves it back to
                // the pool parent.
                food.transform.parent = zone.transform;
                food.OnEaten += OnFoodEaten;
            }

            private void OnFoodEaten(Food food)
            {
                totalFood--;
                // Unsubscribing keeps a pooled food, once reused elsewhere, from decrementing this
                // zone's count again.
                food.OnEaten -= OnFoodEaten;
            }

            private IEnumerator RespawnFood()
            {
                while (true)
                {
                    // The integer Range excludes maxFoodAmount. Example: with a range of 2 to 9, a
                    // target of 5 and 3 food alive, 2 are spawned. When the count already meets or
                    // exceeds the target, the amount is zero or negative and SpawnFood's loop does
                    // nothing.
                    int amount = UnityEngine.Random.Range(minFoodAmount, maxFoodAmount) - totalFood;
                    SpawnFood(amount);
                    // wait a bit the return a new food
                    float cooldown = UnityEngine.Random.Range(minFoodUpdateRate, maxFoodUpdateRate);
                    yield return new WaitForSeconds(cooldown);
                }
            }
        }

        private class MovingFoodDistributor : FoodDistributor
        {
            public MovingFoodDistributor(MovingAreaZone zone, int minAmount, int maxAmount) : base(zone, minAmount, maxAmount)
            { }

            protected override float minFoodUpdateRate
            {
                get
                {
                    return Config.main.minMovingFoodUpdateRate;
                }
            }

            protected override float maxFoodUpdateRate
            {
                get
                {
                    return Config.main.maxMovingFoodUpdateRate;
                }
            }

            protected override Food SpawnFoodInstance(Bounds foodBounds)
            {
                return Environment.main.foodSpawner.SpawnMovingFood(foodBounds);
            }
        }

        private class StaticFoodDistributor : FoodDistributor
        {
            public StaticFoodDistributor(MovingAreaZone zone, int minAmount, int maxAmount) : base(zone, minAmount, maxAmount)
            { }

            protected override float minFoodUpdateRate
            {
                get
                {
                    return Config.main.minStaticFoodUpdateRate;
                }
            }

            protected override float maxFoodUpdateRate
            {
                get
                {
                    return Config.main.maxStaticFoodUpdateRate;
                }
            }

            protected override Food SpawnFoodInstance(Bounds foodBounds)
            {
                return Environment.main.foodSpawner.SpawnStaticFood(foodBounds);
            }
        }
    }
}
