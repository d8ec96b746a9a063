/*
 * Runs Wander's steering for an overall time drawn at start between minWanderDuration and
 * maxWanderDuration, then returns Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class TimeLimitWander : Wander
    {
        [Tooltip("Minimum wander duration in seconds.")]
        public SharedFloat minWanderDuration = 1f;

        [Tooltip("Maximum wander duration in seconds.")]
        public SharedFloat maxWanderDuration = 3f;

        /// <summary>
        /// These are separate from Wander's private fields of the same names: these time the whole
        /// task, while Wander's time each straight segment.
        /// </summary>
        private float wanderStartTime;
        private float wanderDuration;

        protected override void DoOnStart()
        {
            base.DoOnStart();

            wanderStartTime = Time.time;
            wanderDuration = Random.Range(minWanderDuration.Value, maxWanderDuration.Value);
        }

        protected override TaskStatus DoOnUpdate()
        {
            // Wander always returns Running, so its status is ignored and only its turns take
            // effect.
            base.DoOnUpdate();

            // For example, a 2 s duration started at 5 s gives Success on the first update after 7
            // s.
            if (Time.time - wanderStartTime > wanderDuration)
                return TaskStatus.Success;

            return TaskStatus.Running;
        }
        
        public override void OnReset()
        {
            base.OnReset();
            minWanderDuration = 1f;
            maxWanderDuration = 3f;
        }
    }
}
