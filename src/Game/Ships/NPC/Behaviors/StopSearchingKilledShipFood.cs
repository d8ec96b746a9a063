/*
 * Clears the ship's searchingForKilledShipFood flag, which is one of the two conditions that keep
 * canBeRemovedFromScreen false, and succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class StopSearchingKilledShipFood : BaseNPCShipAction
    {
        protected override TaskStatus DoOnUpdate()
        {
            ship.Value.searchingForKilledShipFood = false;
            return TaskStatus.Success;
        }
    }
}
