/*
 * Turns a destroyed ship into scattered pieces of ship food that together carry a share of its
 * points. Start builds the pool and caches the prefab's area. DistributePointsFrom picks where the
 * corpse appears and how many points it holds. CreateCorpse then splits those points over pool
 * pieces and sends each piece to a random spot around the corpse.
 */
using UnityEngine;
using Game.Foods;
using Game.Ships;

namespace Game
{
    public class Morgue : MonoBehaviour, IPointsDistributor
    {
        [Tooltip("The prefab to instantiate the real ship food instances.")]
        public ShipFood shipFoodPrefab;

        [Tooltip("The size of the pool with precreated ship food.")]
        public int foodPoolSize;

        private ShipFoodPool shipFoodPool;
        
        private float shipFoodSquare;

        public float shipFoodMinSize = 0.5f;
        public float shipFoodMaxSize = 2f;
        
        void Start()
        {
            var foodGo = new GameObject("ShipFood");
            foodGo.transform.parent = transform;
            
            shipFoodPool = new ShipFoodPool(foodGo.transform, foodPoolSize);
            shipFoodPool.Fill(shipFoodPrefab);

            // Taken from the prefab's unscaled collider radius, so it serves as the reference area
            // of one piece.
            shipFoodSquare = shipFoodPrefab.area;
        }
        
        void OnDestroy()
        {
            shipFoodPool.CancelFill();
        }

        public void DistributePointsFrom(Ship ship)
        {
            int points = (int)(ship.totalPoints.value * Config.main.shipPointsFraction);
                   
            // Above the threshold, the food appears around the weapon and carries the scaled
            // points. Otherwise it appears around the ship body and carries exactly the threshold
            // amount.
            if (points > Config.main.totalPointsForShipWithZeroMassWeapon) {
                CreateCorpse(ship.weapon.position,
                             ship.weapon.volumeRadius,
                             ship.color,
                             points);
            } else {
                CreateCorpse(ship.position, 
                            ship.volumeRadius,
                            ship.color, 
                            Config.main.totalPointsForShipWithZeroMassWeapon);
            }    
        }

        private void CreateCorpse(Vector3 position, float radius, Color color, int points)
        {
            float corpseSquare = Mathf.PI * radius * radius;

            // 60% of how many prefab-sized pieces fit in the corpse area. For example, radius 2
            // gives an area of about 12.57, and a prefab radius of 0.5 gives 0.785, so 16 × 0.6 =
            // 9.6 becomes 9.
            int foodAmount = (int)((corpseSquare / shipFoodSquare) * 0.6f);

            // Clamped to at least one piece, at most the pool's total and at most one piece per
            // point.
            if (foodAmount == 0) 
            {
                foodAmount = 1;
            }
            if (foodAmount > shipFoodPool.totalElementInPool)
            {
                foodAmount = shipFoodPool.totalElementInPool;
            }
            if (foodAmount > points)
            {
                foodAmount = points;
            }

            // Integer division drops the remainder: 100 points over 9 pieces gives 11 each, 99 in
            // total.
            int foodPoints = points / foodAmount;

            for (int i = 0; i < foodAmount; i++)
            {
                var shipFood = shipFoodPool.GetObject();

                float scale = Random.Range(shipFoodMinSize, shipFoodMaxSize);
                shipFood.transform.localScale = new Vector3(scale, scale, 1);

                shipFood.SwitchSprite();
                shipFood.SetTotalPoints(foodPoints);
                
                shipFood.transform.position = position;
                shipFood.gameObject.SetActive(true);

                // Each piece starts at the corpse centre and glides to a random point within twice
                // the radius.
                var targetPosition = position + (Vector3)(Random.insideUnitCircle) * radius * 2;
                shipFood.MoveStartCoroutineAfterGeneration(targetPosition);
            }
        }
    }
}
