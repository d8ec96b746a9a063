/*
 * Task that wanders like its base class while the weapon is detached. After cooldownBeforeAttach
 * it calls AttachWeaponToTail once. It succeeds when the weapon is no longer detached or when
 * maxPursueDuration has passed since the start, whichever comes first.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Game.Ships.NPC.BehaviorDesigner;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class AttachWeapontWander : Wander
    {
        [Tooltip("Cooldown before forcing the weapon attach.")]
        public SharedFloat cooldownBeforeAttach = 0.2f;
        
        [Tooltip("Minimum time to pursue a victim ship in seconds.")]
        public SharedFloat maxPursueDuration = 0.65f;

        private float wanderStartTime;
        private float attachCooldown;

        private float pursueDuration;
        private float pursueStartTime;

        protected override void DoOnStart()
        {
            base.DoOnStart();

            wanderStartTime = Time.time;
            attachCooldown = cooldownBeforeAttach.Value;

            pursueDuration = maxPursueDuration.Value;
            pursueStartTime = Time.time;
        }

        protected override TaskStatus DoOnUpdate()
        {
            base.DoOnUpdate();

            // Setting wanderStartTime to -1 after attaching marks the attach as done, so
            // AttachWeaponToTail runs once per task start.
            if (wanderStartTime >= 0 && Time.time - wanderStartTime >= attachCooldown)
            {
                ship.Value.AttachWeaponToTail();
                wanderStartTime = -1;
            }

            // With the defaults, the attach happens 0.2 s in and the task ends by 0.65 s at the
            // latest, even if the weapon is still detached.
            if ((Time.time - pursueStartTime) > pursueDuration)
            { 
                return TaskStatus.Success;
            }

            return ship.Value.weaponDetached ? TaskStatus.Running : TaskStatus.Success;
        }

        public override void OnReset()
        {
            base.OnReset();

            cooldownBeforeAttach = 0.2f;
        }
    }
}
