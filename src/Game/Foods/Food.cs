/*
 * Base for edible items. A trigger contact with a ship, the ship's weapon or another child of the
 * ship credits that ship with the item's points. A sound plays when the eater is the user's ship,
 * and every OnEaten subscriber is then notified. Subclasses supply the points, the radius and the
 * sound id.
 */
using UnityEngine;
using Game.Ships;

namespace Game.Foods {
    public abstract class Food : MonoBehaviour {
        public delegate void OnEatenDelegate(Food food);
        public OnEatenDelegate OnEaten;

        public abstract int points { get; }

        public abstract float radius { get; }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // Once eaten, the pool deactivates the food, and this check stops a repeated stay
            // callback from scoring it again.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            if (collider.CompareTag("Ship"))
            {
                FoodEatenBy(Ship.createdShips[collider.gameObject]);
            }
			else if(collider.CompareTag("Weapon"))
			{
				Weapon weapon = Weapon.createdWeapons[collider.gameObject];
				FoodEatenBy(weapon.ship);
			}
            else
            {
                //when ship colides with food, main collider is weapon piece
                FoodEatenBy(Ship.createdShips[collider.transform.parent.gameObject]);
            }
        }

        /// <summary>
        /// Repeats the enter logic on every stay callback, so a ship already overlapping when the
        /// food activates still eats it.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collider)
        {
            if (collider.gameObject.activeInHierarchy)
            {
                OnTriggerEnter2D(collider);
            }
        }

        protected void FoodEatenBy(Ship ship)
		{
            ship.AddPoints(points);
            if (ship == Environment.main.userShip)
            {
                Core.Audio.SimpleSoundPlayer.main.PlaySound(hasBeenEatenSoundId);
            }
            // Subscribers include the pool that recycles the item and the zone distributor that
            // counts it.
            if (OnEaten != null)
            {
                OnEaten(this);
            }
        }

        protected abstract string hasBeenEatenSoundId { get; }
    }
}
