/*
 * Pool of static food that gives each piece a fresh random sprite after the base pool has set it
 * up.
 */
using UnityEngine;

namespace Game.Foods
{
    public class StaticFoodPool : FoodPool<StaticFood>
    {
        public StaticFoodPool(Transform foodParent, int size) : base(foodParent, size)
        {
        }
        
        protected override void Setup(StaticFood food)
        {
            base.Setup(food);
            food.SwitchSprite();
        }
        
         private static Color GetFoodColor() {
            // Picks one entry of Config.main.foodColors at random; the integer range excludes
            // Length.
            var foodColorIndex = UnityEngine.Random.Range(0, Game.Config.main.foodColors.Length);
            return Game.Config.main.foodColors[foodColorIndex];
        }
    }
}
