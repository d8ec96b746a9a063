/*
 * Picks a random food object inside the user's camera viewport and stores it in the shared
 * targetFood variable for later tasks. The viewport component is found once by scene object name
 * in OnAwake. Each update then queries the 2D colliders on the food layer that lie within the
 * viewport's bounds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Core.BehaviorDesigner;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class FindFood : Action
    {
        [Tooltip("The reference to the food game object a npc ship should intend to eat.")]
        public SharedGameObject targetFood;

        [Tooltip("The collision layer the food located at.")]
        public SharedLayerMask foodLayer;

        private CameraViewport userViewport;

        public override void OnAwake()
        {
            base.OnAwake();
            // Requires an active scene object named UserViewport with a CameraViewport component
            // when the tree wakes.
            userViewport = GameObject.Find("UserViewport").GetComponent<CameraViewport>();
        }

        public override TaskStatus OnUpdate()
        {
            var foodOverlaps = Physics2D.OverlapBoxAll(userViewport.bounds.center, userViewport.bounds.size,
                0f, foodLayer.Value);

            // No visible food gives Failure and leaves targetFood unchanged.
            if (foodOverlaps.Length == 0)
                return TaskStatus.Failure;

            // Integer Random.Range excludes the upper bound, so with 3 overlaps the index is 0, 1
            // or 2.
            var randomFoodIndex = Random.Range(0, foodOverlaps.Length);
            targetFood.Value = foodOverlaps[randomFoodIndex].gameObject;

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            base.OnReset();
            targetFood = null;
        }
    }
}
