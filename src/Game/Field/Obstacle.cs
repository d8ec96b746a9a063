/*
 * A field obstacle that announces its position once on Start and reacts to hits. When a ship, or a
 * weapon attached to one, touches it, the ship is penalised and shocked and the struck body is
 * pushed away from the obstacle. A ship whose weapon is detached is reported as killed instead of
 * losing points.
 */
using Core;
using Game.Ships;
using UnityEngine;

namespace Game.Field
{
    public class Obstacle : BaseGameEntity
    {
        private void Start()
        {
            Notify(GameEvent.NEW_OBSTACLE_APPEARED, transform.position);
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            Rigidbody2D rb = null;
            // Three cases: the ship's own collider, its weapon collider, or another child collider
            // whose parent chain holds a Ship. Colliders matching none of them get no penalty and
            // no push.
            if (collision.collider.CompareTag("Ship"))
            {
                Ship ship = collision.collider.GetComponent<Ship>();
                rb = RemovePointsFrom(ship);
            }
            else if (collision.collider.CompareTag("Weapon"))
            {
                Weapon weapon = collision.collider.GetComponent<Weapon>();
                // A weapon hit charges the penalty to the weapon, shocks its ship and pushes the
                // weapon's body, not the ship's.
                weapon.AddPoints(-Config.main.obstacleShipPointsPenalty);
                weapon.ship.Shock();
                rb = weapon.GetComponent<Rigidbody2D>();
            }
            else  
            {    
                //when ship colides with obstacle, main collider is weapon piece
                Ship ship = collision.collider.GetComponentInParent<Ship>();
                if (ship != null) {
                    rb = RemovePointsFrom(ship);
                }
            }

            if (rb != null)
            {
                Vector3 direction = (rb.position - (Vector2)transform.position).normalized;
                // The impulse is scaled by mass, so every body gets the same velocity change of
                // obstacleHitForce, directed from the obstacle's centre toward the body.
                rb.AddForce(direction * Config.main.obstacleHitForce * rb.mass, ForceMode2D.Impulse);
            }
        }

        private Rigidbody2D RemovePointsFrom(Ship ship)
        {
            // Without its weapon the ship does not lose points; the kill is reported to
            // Environment instead. It is still shocked and pushed.
            if (ship.weaponDetached)
            {
                Environment.main.ProcessShipKilledEvent(ship, this);
            }
            else
            {
                ship.AddPoints(-Config.main.obstacleShipPointsPenalty);
            }
            ship.Shock();
            return ship.GetComponent<Rigidbody2D>();
        }
    }
}
