/*
 * Each frame, looks for ships within the configured view radius and steers the food accordingly.
 * The nearest ship's Rigidbody2D becomes an evade target on the engine. When no ship is found, the
 * engine is switched back to wandering, once per change.
 */
using UnityEngine;

namespace Game.Foods
{
    /// <summary>
    /// The controller for the Moving food
    /// </summary>
    [RequireComponent(typeof(MovingFoodEngine))]
    public class MovingFoodBrain : MonoBehaviour
    {
        [Tooltip("The ship layer to check if there is a ship inside the food radius of view.")]
        public LayerMask shipLayerMask;

        private MovingFoodEngine engine;

        Collider2D[] predators;

        private bool wandering = true;

        private void Awake()
        {
            engine = GetComponent<MovingFoodEngine>();
            // Buffer for the non-allocating overlap query, sized to the maximum NPC count. The
            // query fills at most this many entries, so ships beyond that are not considered.
            predators = new Collider2D[Config.main.maxNpcEnemiesOnLevel];
        }

        private void Update()
        {
            Rigidbody2D predator = GetNearestPredator();
            if (predator == null)
            {
                if (!wandering)
                {
                    engine.SwitchToWanderBehavior();
                    wandering = true;
                }
            }
            else
            {
                // A new Evade is built on every frame a predator is seen, so the target always
                // tracks the current nearest ship.
                engine.SwitchToEvadeBehavior(new PredatorMovingTarget(predator));
                wandering = false;
            }
        }

        private Rigidbody2D GetNearestPredator()
        {
            int predatorNum = Physics2D.OverlapCircleNonAlloc(transform.position, Config.main.movingFoodViewRadius, predators, shipLayerMask);
            if (predatorNum == 0)
            {
                return null;
            }
            float x = transform.position.x;
            float y = transform.position.y;
            Collider2D nearestPredator = predators[0];
            float nearestX = nearestPredator.transform.position.x;
            float nearestY = nearestPredator.transform.position.y;
            // Squared distances are compared, so no square root is needed; on a tie the earlier
            // collider is kept. Example: food at (0,0) with ships at (3,4) and (1,1) gives 25 and
            // 2, so the second ship is chosen.
            float nearestSqDistance = (x - nearestX) * (x - nearestX) + (y - nearestY) * (y - nearestY);
            for (int i = 1; i < predatorNum; i++)
            {
                float currX = predators[i].transform.position.x;
                float currY = predators[i].transform.position.y;
                float currSqDistance = (x - currX) * (x - currX) + (y - currY) * (y - currY);
                if (currSqDistance < nearestSqDistance)
                {
                    nearestPredator = predators[i];
                    nearestSqDistance = currSqDistance;
                }
            }
            // Returns null when the nearest collider has no Rigidbody2D, and Update then treats
            // the food as unthreatened.
            return nearestPredator.GetComponent<Rigidbody2D>();
        }
    }
}
