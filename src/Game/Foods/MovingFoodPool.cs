using UnityEngine;

namespace Game.Foods
{
    /// <summary>
    /// Pool of MovingFood with no behaviour beyond FoodPool.
    /// </summary>
    public class MovingFoodPool : FoodPool<MovingFood>
    {
        public MovingFoodPool(Transform foodParent, int size) : base(foodParent, size)
        { }
    }
}
