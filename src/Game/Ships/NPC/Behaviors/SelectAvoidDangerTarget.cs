/*
 * Watches for other ships near this one's path and, when it finds one, writes an escape point into
 * the shared targetPosition. Each update casts up to three rays with this ship's colliders off:
 * one straight ahead, then one to each side. The first ray whose hit is a ship-tagged collider
 * other than this ship's weapon counts as the danger. The escape point is the hit point pushed
 * along the surface normal by avoidDistance, and it is rejected if a Border-layer collider lies
 * between the ship and that point. The task keeps Running until it has an accepted point, then
 * returns Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Core.BehaviorDesigner;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class SelectAvoidDangerTarget : BaseNPCShipAction
    {
        [Tooltip("The position to move the ship to avoid obstcle.")]
        public SharedVector3 targetPosition;

        [Tooltip("The collision layer the food located at.")]
        public SharedLayerMask dangerLayer;

        [Tooltip("The forward ray length to predict collision with a dangerous object.")]
        public SharedFloat mainRayLength = 7f;

        [Tooltip("The length of two rays to predict collision with a dangerous " +
                 "object which originates from a ship center under the cirtain angle.")]
        public SharedFloat additionalRaysLength = 5f;

        [Tooltip("The angle betwee additional rays that predict collisions " +
                 "with the ship sides.")]
        public SharedFloat angleBetweenRays = 90f;

        [Tooltip("The distance to the ship should go away from a dangerous object.")]
        public SharedFloat avoidDistance = 10f;

        protected override void DoOnStart()
        {
            base.DoOnStart();
            ResetTargetPosition();
        }

        /// <summary>
        /// Positive infinity on x and y marks that no escape point is selected; this is set at
        /// start and whenever a candidate is rejected.
        /// </summary>
        private void ResetTargetPosition()
        {
            targetPosition.Value = new Vector3(float.PositiveInfinity, float.PositiveInfinity);
        }

        protected override TaskStatus DoOnUpdate()
        {
            // Colliders are off so the rays don't stop on this ship first.
            ship.Value.DisableColliders();
            var danger = GetDanger();
            ship.Value.EnableColliders();

            // GetDanger returns its last side ray without testing it, so every result is tested
            // here.
            if (!HitWithDangerousObject(danger))
                return TaskStatus.Running;

            // Example: a hit at (4, 0) with normal (-1, 0) and avoidDistance 10 gives an escape
            // point of (-6, 0).
            targetPosition.Value = danger.point + danger.normal * avoidDistance.Value;

            if (TargetPositionOutOfMovingArea())
            {
                ResetTargetPosition();
                return TaskStatus.Running;
            }

            return TaskStatus.Success;
        }

        private RaycastHit2D GetDanger()
        {
            var hit = Physics2D.Raycast(ship.Value.position, ship.Value.forward, mainRayLength.Value, 
                dangerLayer.Value);

            if (HitWithDangerousObject(hit))
                return hit;
            
            // With the default of 90, the side rays point +45 and -45 degrees around z from
            // forward and use the shorter additionalRaysLength.
            var halfSplitAngle = angleBetweenRays.Value / 2;
            var rotation = Quaternion.Euler(new Vector3(0, 0, halfSplitAngle));
            var direction = rotation * ship.Value.forward;
            hit = Physics2D.Raycast(ship.Value.position, direction, additionalRaysLength.Value, 
                dangerLayer.Value);
            
            if(HitWithDangerousObject(hit))
                return hit;

            rotation = Quaternion.Euler(new Vector3(0, 0, -halfSplitAngle));
            direction = rotation * ship.Value.forward;
            return Physics2D.Raycast(ship.Value.position, direction, additionalRaysLength.Value, 
                dangerLayer.Value);
        }

        private bool HitWithDangerousObject(RaycastHit2D hit)
        {
            // A raycast reports only the first collider it meets, so a non-ship object in front
            // hides any ship behind it along that ray.
            return hit.collider != null && hit.collider.CompareTag("Ship") &&
                   hit.collider.gameObject != ship.Value.weapon.gameObject;
        }

        private bool TargetPositionOutOfMovingArea()
        {
            var direction = targetPosition.Value - ship.Value.position;
            // The Border layer is looked up by name on each call; a Border collider anywhere on
            // the segment from the ship to the escape point rejects the point.
            var boundsHit = Physics2D.Raycast(ship.Value.position, direction.normalized, direction.magnitude,
                1 << LayerMask.NameToLayer("Border"));
            
            return boundsHit.collider != null;
        }

        public override void OnReset()
        {
            base.OnReset();
            targetPosition = Vector3.zero;
            mainRayLength = 7f;
            additionalRaysLength = 5f;
            angleBetweenRays = 90f;
        }
    }
}
