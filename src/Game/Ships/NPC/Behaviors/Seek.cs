/*
 * Each update aims the ship at the shared targetPosition. The task reports Running until the ship
 * is within endReachedDistance of that point, then Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class Seek : BaseNPCShipAction
    {
        [Tooltip("The position to move the ship.")]
        public SharedVector3 targetPosition;
        
        [Tooltip("Distance to the target position to consider the target position is reached.")]
        public SharedFloat endReachedDistance = 2f;

        protected override TaskStatus DoOnUpdate()
        {
            var direction = targetPosition.Value - ship.Value.position;
            ship.Value.Rotate(direction);

            // Distance uses all three axes; with the default of 2, a ship 1.5 units away succeeds.
            // The infinite position that SelectAvoidDangerTarget writes as its reset value never
            // succeeds.
            return Vector3.Distance(targetPosition.Value, ship.Value.position) > endReachedDistance.Value
                ? TaskStatus.Running
                : TaskStatus.Success;
        }

        public override void OnReset()
        {
            base.OnReset();
            targetPosition = Vector3.zero;
            endReachedDistance = 2f;
        }
    }
}
