/*
 * Pool base for food types. Each pooled food is placed under a shared parent, subscribed to its
 * own eaten event and kept inactive until handed out. When eaten, it is deactivated, moved back
 * under that parent and returned to the pool.
 */
using Core;
using UnityEngine;

namespace Game.Foods
{
    public abstract class FoodPool<T> : ObjectsPoolWithDelayedFill<T> where T : Food
    {
        private Transform foodParent;

        public FoodPool(Transform foodParent, int size) : base(size, 1)
        {
            this.foodParent = foodParent;
        }

        protected override void Setup(T food)
        {
            food.transform.parent = foodParent;
            food.OnEaten += OnFoodEaten;
            food.gameObject.SetActive(false);
        }

        private void OnFoodEaten(Food food)
        {
            food.gameObject.SetActive(false);
            // Undoes the move under a zone made by the zone's distributor.
            food.transform.parent = foodParent;
            ReturnObject(food as T);
        }
    }
}
