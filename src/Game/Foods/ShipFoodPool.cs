/*
 * Pool of ShipFood pieces parented under a given transform; the constructor only forwards to
 * FoodPool.
 */
using UnityEngine;

namespace Game.Foods
{
    public class ShipFoodPool : FoodPool<ShipFood>
    {
        public ShipFoodPool(Transform foodParent, int size) : base(foodParent, size)
        {
        }
    }
}
