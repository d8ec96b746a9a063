/*
 * Owns the two food pools and places food handed out to zones. Start builds a static and a moving
 * pool, sized by the configured maximum amounts, each under its own child object, and starts
 * filling them from the prefabs. Zones call SpawnStaticFood or SpawnMovingFood with their food
 * bounds. When the pool returns null, nothing is placed and null is passed back. OnDestroy cancels
 * both pending fills.
 */
using UnityEngine;

namespace Game.Foods
{
    public class FoodSpawner : MonoBehaviour
    {
        [Tooltip("The prefab to instantiate the real static food instances.")]
        public StaticFood staticFoodPrefab;

        /// <summary>
        /// This size range is used for both food kinds, not only for static food.
        /// </summary>
        public float staticFoodMinSize = 0.5f;

        public float staticFoodMaxSize = 2f;

        [Tooltip("The prefab to instantiate the real moving food instances.")]
        public MovingFood movingFoodPrefab;

        [Tooltip("")]
        public LayerMask obstacleLayers;

        private StaticFoodPool staticFoodPool;

        private MovingFoodPool movingFoodPool;

        private void Start()
        {
            CreateStaticFood();
            CreateMovingFood();
        }

        private void OnDestroy()
        {
            // Both pools must exist here; they are created in Start.
            staticFoodPool.CancelFill();
            movingFoodPool.CancelFill();
        }

        private void CreateStaticFood()
        {
            GameObject foodParent = new GameObject("StaticFood");
            foodParent.transform.parent = transform;
            // Pool capacity caps how much static food can be out at once across all zones,
            // whatever the zones' targets.
            staticFoodPool = new StaticFoodPool(foodParent.transform, Config.main.maxStaticFoodAmount);
            staticFoodPool.Fill(staticFoodPrefab);
        }

        private void CreateMovingFood()
        {
            GameObject foodParent = new GameObject("MovingFood");
            foodParent.transform.parent = transform;
            movingFoodPool = new MovingFoodPool(foodParent.transform, Config.main.maxMovingFoodAmount);
            movingFoodPool.Fill(movingFoodPrefab);
        }

        public StaticFood SpawnStaticFood(Bounds area)
        {
            StaticFood food = staticFoodPool.GetObject();
            if (food != null)
            {
                SpawnFood(food, area);
            }
            return food;
        }

        public MovingFood SpawnMovingFood(Bounds area)
        {
            MovingFood food = movingFoodPool.GetObject();
            if (food != null)
            {
                SpawnFood(food, area);
            }
            return food;
        }

        /// <summary>
        /// The size is applied before the overlap test, which scales the collider radius by it. The
        /// position is re-rolled until it is clear of obstacles. If the area is fully covered,
        /// this never ends.
        /// </summary>
        private void SpawnFood(Food food, Bounds area)
        {
            // The float overload includes both ends, so sizes fall between 0.5 and 2 inclusive
            // with the defaults.
            float size = Random.Range(staticFoodMinSize, staticFoodMaxSize);
            food.transform.localScale = new Vector3(size, size, 1);
            // Activated before positioning, so the food is visible from the moment the loop
            // settles on a spot.
            food.gameObject.SetActive(true);
            do
            {
                float x = Random.Range(area.min.x, area.max.x);
                float y = Random.Range(area.min.y, area.max.y);
                food.transform.position = new Vector3(x, y);
            } while (Physics2D.OverlapCircle(food.transform.position, food.radius * size, obstacleLayers) != null);
        }
    }
}
