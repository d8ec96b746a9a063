/*
 * Chases the shared victim ship for a bounded, randomly chosen time and re-aims straight at its
 * current position on every update. The duration is drawn once per start, between
 * minPursueDuration and maxPursueDuration. The task ends with Success when that time runs out or
 * the ship gets within minDistance, and with Failure when the victim object is inactive.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class PursueVictimShip : BaseNPCShipAction
    {
        [Tooltip("The reference to the ship game object a npc ship should intend to attack.")]
        public SharedGameObject victim;

        [Tooltip("The minimum distace to the user to achieve to stop follow.")]
        public SharedFloat minDistance = 1f;

        [Tooltip("The prediction time in seconds to calculate the future user ship position.")]
        public SharedFloat predictionTime = 1f;

        [Tooltip("How often to correct the pursue direction in seconds.")]
        public SharedFloat retargetRate = 1f;

        [Tooltip("Minimum time to pursue a victim ship in seconds.")]
        public SharedFloat minPursueDuration = 1f;

        [Tooltip("Maximum time to pursue a victim ship in seconds.")]
        public SharedFloat maxPursueDuration = 3f;

        /// <summary>
        /// Chosen in DoOnStart; for example, a 2.3 s duration started at 10 s ends the chase after
        /// 12.3 s.
        /// </summary>
        private float pursueDuration;
        private float pursueStartTime;

        protected override void DoOnStart()
        {
            base.DoOnStart();

            pursueDuration = Random.Range(minPursueDuration.Value, maxPursueDuration.Value);
            pursueStartTime = Time.time;
        }

        protected override TaskStatus DoOnUpdate()
        {
            // The victim check comes first, so an inactive victim gives Failure even if the time
            // is already up.
            if (victim.Value.activeSelf == false)
                return TaskStatus.Failure;
            if (Time.time - pursueStartTime > pursueDuration)
                return TaskStatus.Success;

            SyncTargetDirection();

            // Distance is measured after re-aiming; with minDistance 1, a victim 0.8 units away
            // gives Success and one 1.5 away keeps Running.
            return GetDirectionToVictim().magnitude > minDistance.Value ? TaskStatus.Running : TaskStatus.Success;
        }

        public override void OnReset()
        {
            base.OnReset();
            minDistance = 1f;
            predictionTime = 1f;
            retargetRate = 1f;
        }

        private void SyncTargetDirection()
        {
            var direction = GetDirectionToVictim();
            ship.Value.Rotate(direction);
        }

        private Vector3 GetDirectionToVictim()
        {
            return victim.Value.transform.position - ship.Value.position;
        }
    }
}
