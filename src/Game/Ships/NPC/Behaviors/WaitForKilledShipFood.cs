/*
 * Idles until the ship's own behavior tree receives an EatFoodAt event, which NPCShip.KillShipAt
 * sends with a position. It then stores that position in killedShipFoodPosition, sets
 * hasFoodToEat, clears the ship's searchingForKilledShipFood flag and succeeds. The listener is
 * registered in DoOnStart and removed in OnEnd, so only events that arrive while this task runs
 * are recorded.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class WaitForKilledShipFood : BaseNPCShipAction
    {
        [Tooltip("The position to move the ship to eat a killed ship food.")]
        public SharedVector3 killedShipFoodPosition;
        
        [Tooltip("Used by following tasks to determing if a ship should move to a position " +
                 "specified by the KilledShipFoodPosition variable.")]
        public SharedBool hasFoodToEat;

        private BehaviorTree behaviorTree;

        public override void OnAwake()
        {
            base.OnAwake();
            behaviorTree = GetComponent<BehaviorTree>();
        }

        protected override void DoOnStart()
        {
            base.DoOnStart();

            // Cleared at start so that a value left from an earlier run can't end the wait at
            // once.
            hasFoodToEat.Value = false;
            behaviorTree.RegisterEvent<Vector3>("EatFoodAt", OnNewKilledShipFoodAppearOnLevel);
        }

        public override void OnEnd()
        {
            base.OnEnd();
            behaviorTree.UnregisterEvent<Vector3>("EatFoodAt", OnNewKilledShipFoodAppearOnLevel);
        }

        private void OnNewKilledShipFoodAppearOnLevel(Vector3 foodPosition)
        {
            // The handler only records the data; DoOnUpdate reports Success when it next runs.
            hasFoodToEat.Value = true;
            killedShipFoodPosition.Value = foodPosition;
        }

        protected override TaskStatus DoOnUpdate()
        {
            if (hasFoodToEat.Value)
            {
                ship.Value.searchingForKilledShipFood = false;
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }
    }
}
