/*
 * Steers the ship toward the shared target food, such as the object FindFood writes, on every
 * update. It keeps Running while that object is active and finishes with Success once it is
 * inactive.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class EatFood : BaseNPCShipAction
    {
        [Tooltip("The reference to the food game object a npc ship should intend to eat.")]
        public SharedGameObject targetFood;

        protected override TaskStatus DoOnUpdate()
        {
            // Checked before steering, so the ship never re-aims at an inactive object.
            if (targetFood.Value.activeSelf == false)
                return TaskStatus.Success;

            SyncTargetDirection();
            return TaskStatus.Running;
        }

        public override void OnReset()
        {
            base.OnReset();
            targetFood = null;
        }

        private void SyncTargetDirection()
        {
            var direction = GetDirectionToFood();
            ship.Value.Rotate(direction);
        }

        private Vector3 GetDirectionToFood()
        {
            // Unnormalized vector from the ship to the food, which Rotate receives as a heading.
            return targetFood.Value.transform.position - ship.Value.position;
        }
    }
}
