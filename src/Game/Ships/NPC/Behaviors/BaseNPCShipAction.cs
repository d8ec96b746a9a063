/*
 * Base for ship tasks: the sealed OnStart and OnUpdate check the shared ship first, so subclasses
 * put their logic in DoOnStart and DoOnUpdate. Once NPCShip.SetBehavior clears the ship, updates
 * return Success without running subclass code.
 */
using BehaviorDesigner.Runtime.Tasks;
using Game.Ships.NPC.BehaviorDesigner;

namespace Game.Ships.NPC.Behaviors
{
    public abstract class BaseNPCShipAction : Action
    {
        [Tooltip("The reference to the ship object to control its behavior.")]
        public SharedNPCShip ship;

        protected abstract TaskStatus DoOnUpdate();

        public sealed override void OnStart()
        {
            if (ship.Value != null)
                DoOnStart();
        }

        protected virtual void DoOnStart()
        {
        }

        public sealed override TaskStatus OnUpdate()
        {
            if (ship.Value == null)
                return TaskStatus.Success;

            return DoOnUpdate();
        }
    }
}
