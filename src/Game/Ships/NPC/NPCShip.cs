/*
 * Gives behavior tree tasks a small control surface over a ship: steering, stopping, firing,
 * weapon handling and toggling colliders for physics queries. SetBehavior binds a tree by writing
 * this ship into the tree's Ship variable and unbinds the previous tree, whose ship-based tasks
 * then succeed without acting. KillShipAt also forwards its position to the bound tree as an
 * EatFoodAt event, which WaitForKilledShipFood listens for.
 */
using BehaviorDesigner.Runtime;
using Game.Ships.NPC.BehaviorDesigner;
using UnityEngine;

namespace Game.Ships.NPC
{
    [RequireComponent(typeof(NPCShipEngine))]
    public class NPCShip : Ship
    {
        /// <summary>
        /// Removal is blocked while the weapon is detached or while the ship waits for food from a
        /// killed ship.
        /// </summary>
        public bool canBeRemovedFromScreen => !weaponDetached && !searchingForKilledShipFood;

        private BehaviorTree behaviorTree;

        public bool searchingForKilledShipFood;

        private void OnDisable()
        {
            // Cleared on disable so the flag doesn't carry over to a later enable.
            searchingForKilledShipFood = false;
        }

        public void PerfromAttack()
        {
            Fire();
        }

        public void AttachWeaponToTail()
        {
            CheckAndTryAttachWeapon();
        }

        public void LeaveWeaponDetached()
        {
            CancelWeaponSearchForTail();
        }

        public void Rotate(Vector3 direction)
        {
            SetMovingDirection(direction);
        }

        public void Stop()
        {
            StopMoving();
        }
        
        public void MovePosition(Vector3 position)
        {
            engine.MovePosition(position);
        }

        /// <summary>
        /// Turns off the colliders on the ship and its children, so physics queries skip it.
        /// </summary>
        public void DisableColliders()
        {
            foreach (var shipCollider in GetComponentsInChildren<Collider2D>())
                shipCollider.enabled = false;
        }

        /// <summary>
        /// Pair with DisableColliders; the tasks in this document turn colliders back on right
        /// after their physics query.
        /// </summary>
        public void EnableColliders()
        {
            foreach (var shipCollider in GetComponentsInChildren<Collider2D>())
                shipCollider.enabled = true;
        }

        public override void KillShipAt(Vector3 position)
        {
            base.KillShipAt(position);

            // The event goes out after the base handling, and only when a tree is bound.
            if (behaviorTree != null)
                behaviorTree.SendEvent("EatFoodAt", position);
        }

        public BehaviorTree SetBehavior(BehaviorTree behavior)
        {
            // Returns the previously bound tree, or null, after clearing its Ship variable so that
            // its ship-based tasks stop acting on this ship.
            var result = behaviorTree;
            
            if (result != null)
            {
                var sharedShipVariable = (SharedNPCShip)result.GetVariable("Ship");
                sharedShipVariable.Value = null;
            }

            behaviorTree = behavior;

            if (behaviorTree != null)
            {
                var sharedShipVariable = (SharedNPCShip)behaviorTree.GetVariable("Ship");
                sharedShipVariable.Value = this;
                
                // Both variables must exist on the tree with these types, or the casts or
                // assignments fail.
                var sharedChanceProbabilityVariable = (SharedInt)behaviorTree.GetVariable("ChanceProbability");
                sharedChanceProbabilityVariable.Value = GetChanceProbability();
            }

            return result;
        }

        public int GetChanceProbability()
        {
            var chanceProbabilityTable = Config.main.chanceProbabilityPointsTable;
            var userPoints = Environment.main.userShip.totalPoints.value;

            // Picks the first entry whose points are at least the user's total, otherwise the last
            // entry; for example, thresholds of 100, 500 and 1000 with 700 user points give the
            // third entry.
            var index = 0;
            for (; index < chanceProbabilityTable.Length; index++)
                if (userPoints <= chanceProbabilityTable[index].points)
                    break;

            if (index > chanceProbabilityTable.Length - 1)
                index = chanceProbabilityTable.Length - 1;
            
            return chanceProbabilityTable[index].chance;
        }
    }
}
