using UnityEngine;

namespace Game.Steering.Collisions
{
    /// <summary>
    /// Looks for a collision with a main ray along the movement and two shorter side rays, each
    /// half the side rays angle away from it.
    /// </summary>
    public class TripleRayCastCollisionDetector
    {
        private float sideRaysAngle;

        private float sideRaysLength;

        public TripleRayCastCollisionDetector(float sideRaysAngle, float sideRaysLength)
        {
            this.sideRaysAngle = sideRaysAngle;
            this.sideRaysLength = sideRaysLength;
        }

        /// <summary>
        /// The main ray is as long as moveAmount. The main ray wins, then the left one, then the
        /// right one. The hit's collider is null when no ray hits.
        /// </summary>
        public RaycastHit2D GetCollision(Vector2 position, Vector2 moveAmount, LayerMask layers)
        {
            Vector2 direction = moveAmount.normalized;
            RaycastHit2D hit = Physics2D.Raycast(position, direction, moveAmount.magnitude, layers);
            if (hit.collider != null)
            {
                return hit;
            }
            float halfAngle = sideRaysAngle / 2;
            hit = Physics2D.Raycast(position, Quaternion.Euler(0, 0, halfAngle) * direction, sideRaysLength, layers);
            if (hit.collider != null)
            {
                return hit;
            }
            return Physics2D.Raycast(position, Quaternion.Euler(0, 0, -halfAngle) * direction, sideRaysLength, layers);
        }
    }
}
