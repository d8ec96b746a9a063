/*
 * Picks a random ship inside the user's camera viewport and stores it in the shared victim
 * variable. The viewport is found once by name in OnAwake. Each update queries the ship layer
 * within the viewport bounds while this ship's own colliders are switched off.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Core.BehaviorDesigner;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class FindVictim : BaseNPCShipAction
    {
        [Tooltip("The reference to the ship game object a npc ship should intend to attack.")]
        public SharedGameObject victim;

        [Tooltip("The collision layer ships located at.")]
        public SharedLayerMask shipLayer;

        private CameraViewport userViewport;

        public override void OnAwake()
        {
            base.OnAwake();
            userViewport = GameObject.Find("UserViewport").GetComponent<CameraViewport>();
        }

        protected override TaskStatus DoOnUpdate()
        {
            // Own colliders are off during the query so the ship can't pick itself; they are
            // turned back on right after it.
            ship.Value.DisableColliders();
            var shipOverlaps = Physics2D.OverlapBoxAll(userViewport.bounds.center, userViewport.bounds.size,
                0f, shipLayer.Value);
            ship.Value.EnableColliders();

            if (shipOverlaps.Length == 0)
                return TaskStatus.Failure;

            // With 4 overlaps, the index drawn is 0 to 3, because the integer upper bound is
            // exclusive.
            var randomVictimShipIndex = Random.Range(0, shipOverlaps.Length);
            victim.Value = shipOverlaps[randomVictimShipIndex].gameObject;

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            base.OnReset();
            victim = null;
        }
    }
}
