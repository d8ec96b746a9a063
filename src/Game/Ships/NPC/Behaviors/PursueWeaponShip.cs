/*
 * Steers the ship toward its own weapon object for a random time between minPursueDuration and
 * maxPursueDuration. The weapon is captured from ship.weapon at start. The task fails when that
 * object is inactive and succeeds when the time runs out or the ship is within minDistance of it.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class PursueWeaponShip : BaseNPCShipAction
    {
        [Tooltip("The minimum distace to the user to achieve to stop follow.")]
        public SharedFloat minDistance = 10f;

        [Tooltip("Minimum time to pursue a victim ship in seconds.")]
        public SharedFloat minPursueDuration = 1f;

        [Tooltip("Maximum time to pursue a victim ship in seconds.")]
        public SharedFloat maxPursueDuration = 3f;

        private float pursueDuration;
        private float pursueStartTime;

        private GameObject weapon;

        protected override void DoOnStart()
        {
            base.DoOnStart();

            pursueDuration = Random.Range(minPursueDuration.Value, maxPursueDuration.Value);
            pursueStartTime = Time.time;
            // Captured once per start, so a weapon assigned to the ship mid-task is not followed.
            weapon = ship.Value.weapon.gameObject;
        }

        protected override TaskStatus DoOnUpdate()
        {
            if (weapon.activeSelf == false)
                return TaskStatus.Failure;
            // Time is checked before steering, so an expired chase succeeds without a final turn.
            if (Time.time - pursueStartTime > pursueDuration)
                return TaskStatus.Success;

            SyncTargetDirection();

            // With the default minDistance of 10, a weapon 9.5 units away gives Success and one 12
            // away keeps Running.
            return GetDirectionToWeapon().magnitude > minDistance.Value ? TaskStatus.Running : TaskStatus.Success;
        }

        public override void OnReset()
        {
            base.OnReset();
            minDistance = 10f;
            minPursueDuration = 1f;
            maxPursueDuration = 3f;
        }

        private void SyncTargetDirection()
        {
            var direction = GetDirectionToWeapon();
            ship.Value.Rotate(direction);
        }

        private Vector3 GetDirectionToWeapon()
        {
            return weapon.transform.position - ship.Value.position;
        }
    }
}
