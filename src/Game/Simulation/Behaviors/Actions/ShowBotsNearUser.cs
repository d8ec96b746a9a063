/*
 * Keeps a target number of NPC ships visible near the player while a user ship exists. Each update
 * it counts visible ships and draws a target that depends on the user's points. It brings the
 * shortfall into view by taking invisible ships from a moving window over the point-sorted list.
 * Each one gets a pooled behaviour tree, fresh equipment, adjusted points and a clear spot on an
 * edge of the NPC viewport. Ships are only ever added here; HideInvisibleBots removes them.
 */
using BehaviorDesigner.Runtime.Tasks;
using Core;
using Core.BehaviorDesigner;
using Game.Field;
using Game.Ships.NPC;
using UnityEngine;
using TooltipAttribute = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Simulation.Behaviors.Actions
{
	[TaskCategory("Simulation")]
	public class ShowBotsNearUser : Action
	{
		[Tooltip("Visible ships which appears near the user ship should have different weapon sizes. The greater value of this param leads to a bigger variation.")]
		public global::BehaviorDesigner.Runtime.SharedInt totalShipsInRange = 10;

		[Tooltip("The layers on which obstacles and borders game objects are located to prevent intersections between them and spawned ships.")]
		public SharedLayerMask obstaclesLayers;

		private Simulator simulator;
		private CameraViewport npcViewport;
		/// <summary>
		/// Together with maxShipIndex this forms the index window passed to
		/// GetRandomInvisibleShipInRange. OnAwake resets it to 0 through totalShipsInRange.
		/// </summary>
		private int minShipIndex;
		private int maxShipIndex = 10;
		private Bounds movingAreaBounds;
		private Bounds gameFieldBounds;

		#region BehaviorDesignerEvents

		public override void OnAwake()
		{
			base.OnAwake();
			simulator = GetComponent<Simulator>();
			// A GameObject named "NPCViewport" with a CameraViewport must exist when the task
			// wakes.
			npcViewport = GameObject.Find("NPCViewport").GetComponent<CameraViewport>();

			InitMovingAreaBounds();
			minShipIndex = 0;
			maxShipIndex = totalShipsInRange.Value;
		}

		private void InitMovingAreaBounds()
		{
			// Special area for ships moving, not the whole of the space
			float worldSize = Config.main.levelMovingAreaSize;
			// A square centred on the origin. With a level size of 200, it spans -100 to 100 on
			// both axes.
			movingAreaBounds = new Bounds(new Vector3(0, 0), new Vector3(worldSize, worldSize));
			gameFieldBounds = Background.Instance.GetGameFieldBounds();
		}

		public override TaskStatus OnUpdate()
		{
			if (Environment.main.userShip != null)
			{
				DoUpdate();
			}

			return TaskStatus.Success;
		}

		#endregion

		private void DoUpdate()
		{
			int totalShips = CountVisibleShips();
			int desirableQuantity = GetDesirableNumberOfVisible();
			if (totalShips < desirableQuantity)
			{
				AddVisibleShips(desirableQuantity - totalShips);
			}
		}

		private int CountVisibleShips()
		{
			int totalShips = 0;
			int totalShipsOnLevel = simulator.totalShipsOnLevel;
			for (int i = 0; i < totalShipsOnLevel; i++)
			{
				NPCShip npcShip = simulator.GetShipOnLevel(i);
				if (npcShip.visible)
				{
					totalShips++;
				}
			}
			return totalShips;
		}

		private int GetDesirableNumberOfVisible()
		{
			int userPoints = Environment.main.userShip.totalPoints.value;
			if (userPoints < 200)
			{
				// The int overload excludes its upper bound, so below 200 points the target is 1
				// or 2. The +1 on the other branch makes maxVisibleNpc itself reachable.
				return Random.Range(1, 3);
			}
			else
			{
				return Random.Range(Config.main.minVisibleNpc, Config.main.maxVisibleNpc + 1);
			}
		}

		private void AddVisibleShips(int amount)
		{
			// Sorting first makes each index window a band of ships with similar points.
			simulator.SortShipsByPoints();

			for (int i = 0; i < amount; i++)
			{
				LimitRangeIndices();

				NPCShip npcShip = simulator.GetRandomInvisibleShipInRange(minShipIndex, maxShipIndex);

                // A ship only appears when a pooled behaviour tree is free, and only then gets new
                // equipment and points; any tree it already held goes back to the pool.
                global::BehaviorDesigner.Runtime.BehaviorTree behavior = simulator.PopBehavior();
				if (behavior != null)
				{
					RiderSpawerAndUpdater.Instance.ReUpdateEquipment(npcShip.rider);

					int pointsRange = 750;
					int userPoints = Environment.main.userShip.totalPoints.value;
					int npcPoints = npcShip.totalPoints.value;
					// Only ships within 750 points of the user are changed. Example: with the user
					// at 1000, a ship at 900 falls in the open band 250 to 1750 and receives a
					// random change of -750 to 749, which can also lower its points.
					if (npcPoints > userPoints - pointsRange && npcPoints < userPoints + pointsRange)
					{
						int rndSum = Random.Range(-pointsRange, pointsRange);
						npcShip.AddPoints(rndSum);
					}

					global::BehaviorDesigner.Runtime.BehaviorTree old = npcShip.SetBehavior(behavior);
					if (old != null)
					{
						simulator.PushBehavior(old);
					}

					LocateShipOnLevel(npcShip);
					npcShip.EnterCameraViewport();
					// The ship is placed and marked visible, then rotated to face its forward
					// direction.
					npcShip.Rotate(npcShip.forward);
				}

				// The window moves on even when no tree was free. With totalShipsInRange at 10,
				// successive picks use 0–10, 10–20, 20–30 and so on.
				minShipIndex = maxShipIndex;
				maxShipIndex += totalShipsInRange.Value;
			}
		}

		private void LimitRangeIndices()
		{
			// In novice state the window is pinned from half of maxNpcEnemiesOnLevel up to the
			// last ship on the level.
			if (simulator.noviceState)
			{
				maxShipIndex = simulator.totalShipsOnLevel;
				minShipIndex = Config.main.maxNpcEnemiesOnLevel / 2;
			}
			else if (maxShipIndex > simulator.totalShipsOnLevel)
			{
				minShipIndex = 0;
				maxShipIndex = totalShipsInRange.Value;
			}
		}

		private void LocateShipOnLevel(NPCShip ship)
		{
			Location location = GetNewShipLocation();
			ship.position = location.position;
			ship.orientation = location.orientation;

			Bounds shipBB = ship.boundingBox;
			// Fresh edge locations are drawn until the position lies inside both the game field
			// and the moving area and the ship's box overlaps no obstacle. The loop has no attempt
			// limit.
			while (!gameFieldBounds.Contains(ship.position)
				|| !movingAreaBounds.Contains(ship.position)
				|| (Physics2D.OverlapBox(shipBB.center, shipBB.size, 0, obstaclesLayers.Value)) != null)
			{
				location = GetNewShipLocation();
				ship.position = location.position;
				ship.orientation = location.orientation;

				shipBB = ship.boundingBox;
			}
		}

		private Location GetNewShipLocation()
		{
			// Picks one of the viewport's four edges at random and a random point along it. With 0
			// degrees along +x, the bottom edge gets 90, the top 270, the left 0 and the right
			// 180, so each ship faces into the view.
			bool horisontalAxis = Random.Range(0, 2) == 0;

			float x, y;
			float orientation;
			if (horisontalAxis)
			{
				x = Random.Range(npcViewport.bounds.min.x, npcViewport.bounds.max.x);
				if (Random.Range(0, 2) == 0)
				{
					y = npcViewport.bounds.min.y;
					orientation = 90f;
				}
				else
				{
					y = npcViewport.bounds.max.y;
					orientation = 270f;
				}
			}
			else
			{
				y = Random.Range(npcViewport.bounds.min.y, npcViewport.bounds.max.y);
				if (Random.Range(0, 2) == 0)
				{
					x = npcViewport.bounds.min.x;
					orientation = 0f;
				}
				else
				{
					x = npcViewport.bounds.max.x;
					orientation = 180;
				}
			}

			return new Location
			{
				position = new Vector3(x, y),
				orientation = orientation
			};
		}

		/// <summary>
		/// A candidate spawn point paired with the heading a ship should take there.
		/// </summary>
		private struct Location
		{
			public Vector3 position;
			public float orientation;
		}
	}
}
