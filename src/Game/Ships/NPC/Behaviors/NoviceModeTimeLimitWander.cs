/*
 * Acts as TimeLimitWander only when the simulator is in novice state at task start. Otherwise it
 * fails on every update. The state is read once per start.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class NoviceModeTimeLimitWander : TimeLimitWander
    {
        private bool locked;

        protected override void DoOnStart()
        {
            base.DoOnStart();
            locked = !Environment.main.simulator.noviceState;
        }

        protected override TaskStatus DoOnUpdate()
        {
            if (locked)
                return TaskStatus.Failure;

            return base.DoOnUpdate();
        }
    }
}
