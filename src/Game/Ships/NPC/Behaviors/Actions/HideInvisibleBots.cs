/*
 * Runs as a Behavior Designer action on each update. It checks every visible NPC ship that may be
 * removed from the screen against the camera viewport layer. A ship or its weapon that no longer
 * overlaps the viewport is told it has left. When that leaves the ship invisible, its behaviour
 * tree goes back into the simulator's pool, and the task always reports Success.
 */
using BehaviorDesigner.Runtime.Tasks;
using Core.BehaviorDesigner;
using Game.Ships.NPC;
using UnityEngine;
using TooltipAttribute = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors.Actions
{
	[TaskCategory("Simulation")]
	public class HideInvisibleBots : Action
	{
		[Tooltip("The camera viewport area layer to check if a ship is visible on the screen.")]
		public SharedLayerMask cameraViewportLayer;

		private Game.Simulation.Simulator simulator;

		#region BehaviorDesignerEvents

		public override void OnAwake()
		{
			base.OnAwake();
			simulator = GetComponent<Game.Simulation.Simulator>();
		}

		public override TaskStatus OnUpdate()
		{
			int totalShipsOnLevel = simulator.totalShipsOnLevel;
			for (int i = 0; i < totalShipsOnLevel; i++)
			{
				NPCShip npcShip = simulator.GetShipOnLevel(i);
				if (npcShip.visible && npcShip.canBeRemovedFromScreen)
				{
					UpdateShipVisibility(npcShip);
				}
			}

			return TaskStatus.Success;
		}

		#endregion

		private void UpdateShipVisibility(NPCShip ship)
		{
			// The circle uses the ship's scaled volume radius. A null result means no viewport
			// collider touches the ship.
			Collider2D collider2d = Physics2D.OverlapCircle(ship.position, ship.volumeRadius, cameraViewportLayer.Value);
			if (collider2d == null)
			{
				ship.LeaveCameraViewport();
			}

			// The weapon is tested on its own. Weapon.LeaveCameraViewport also calls
			// ship.MakeInvisible, so the ship can turn invisible through this path alone.
			collider2d = Physics2D.OverlapCircle(ship.weapon.position, ship.weapon.volumeRadius, cameraViewportLayer.Value);
			if (collider2d == null)
			{
				ship.weapon.LeaveCameraViewport();
			}

			// Visibility is read after both checks, so it reflects whatever the ship and weapon
			// calls changed.
			if (!ship.visible)
			{
				// The tree returned by SetBehavior(null), when there is one, goes back to the
				// pool. ShowBotsNearUser later pops trees from that pool.
				global::BehaviorDesigner.Runtime.BehaviorTree behavior = ship.SetBehavior(null);
				if (behavior != null)
				{
					simulator.PushBehavior(behavior);
				}
			}
		}
	}
}
