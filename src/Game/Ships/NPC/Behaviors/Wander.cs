/*
 * Makes the ship roam: it flies straight for a random time, turns by a random angle and repeats.
 * DoOnStart picks the first segment length. Each update checks whether the segment has elapsed; if
 * so, it turns the ship relative to its current orientation and picks a new length. The task
 * always returns Running, so it never finishes by itself.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Core.Math;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class Wander : BaseNPCShipAction
    {
        [Tooltip("Minimum duration in seconds of moving in the forward direction.")]
        public SharedFloat minForwardMovingDuration = 0.5f;

        [Tooltip("Maximum duration in seconds of moving in the forward direction.")]
        public SharedFloat maxForwardMovingDuration = 2f;

        [Tooltip("Minimum rotation angle in degrees.")]
        public SharedFloat minRotationAngle = 5f;

        [Tooltip("Maximum rotation angle in degrees.")]
        public SharedFloat maxRotationAngle = 180f;

        private float wanderStartTime;
        private float wanderDuration;

        protected override void DoOnStart()
        {
            base.DoOnStart();
            SelectWanderDuration();
        }

        protected override TaskStatus DoOnUpdate()
        {
            // There is no turn during the first segment; for example, a 1.2 s segment started at 3
            // s turns on the first update at or after 4.2 s.
            if (Time.time - wanderStartTime >= wanderDuration)
                ChangeMovingDirection();

            return TaskStatus.Running;
        }
        
        public override void OnReset()
        {
            base.OnReset();
            minForwardMovingDuration = 0.5f;
            maxForwardMovingDuration = 2f;
            minRotationAngle = 5f;
            maxRotationAngle = 180f;
        }

        private void ChangeMovingDirection()
        {
            RotateShip();
            SelectWanderDuration();
        }

        private void RotateShip()
        {
            // Example: an orientation of 30 and a drawn 100 give 130 degrees, which is passed with
            // Vector3.right to VectorMath2D.RotateAroundOrigin to form the new heading.
            var additionalRotationAngle = Random.Range(minRotationAngle.Value, maxRotationAngle.Value);
            additionalRotationAngle += ship.Value.orientation;
            var direction = VectorMath2D.RotateAroundOrigin(Vector3.right, additionalRotationAngle);
            ship.Value.Rotate(direction);
        }

        private void SelectWanderDuration()
        {
            wanderDuration = Random.Range(minForwardMovingDuration.Value, maxForwardMovingDuration.Value);
            // Restarts the segment clock with the new length, so the next turn waits a full
            // segment.
            wanderStartTime = Time.time;
        }
    }
}
