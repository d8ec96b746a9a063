/*
 * A food kind that moves under its required MovingFoodEngine, scores the configured moving-food
 * points and plays its own eaten sound. Its radius comes from the circle collider cached in Awake.
 */
using UnityEngine;

namespace Game.Foods {
    /// <summary>
    /// The 'mobile' food, which can move arround by steering algorithm
    /// </summary>
    [RequireComponent(typeof(CircleCollider2D))]
    [RequireComponent(typeof(MovingFoodEngine))]
    [RequireComponent(typeof(Rigidbody2D))]
    public class MovingFood : Food {
        private CircleCollider2D foodCollider;

        public override float radius
        {
            get
            {
                // This is the collider's unscaled radius; FoodSpawner multiplies it by the applied
                // scale for its overlap test.
                return foodCollider.radius;
            }
        }

        public override int points
        {
            get
            {
                return Config.main.pointsFromMovingFood;
            }
        }

        void Awake()
        {
            foodCollider = GetComponent<CircleCollider2D>();
        }

        protected override string hasBeenEatenSoundId
        {
            get
            {
                return "eat_moving_food";
            }
        }
    }
}
