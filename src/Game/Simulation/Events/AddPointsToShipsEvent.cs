/*
 * Splits a random number of points evenly among a random number of invisible NPC ships, and gives
 * any remainder to the last ship drawn.
 */
using Game.Simulation;
using Game.Ships.NPC;
using UnityEngine;

namespace Game.Simulation.Events
{
	public class AddPointsToShipsEvent : RandomEvent
	{
		[Tooltip("The minimum number of ships which can receive points when an event is performed.")]
		public int minShipsToAddPoints = 1;

		[Tooltip("The maximum number of ships which can receive points when an event is performed.")]
		public int maxShipsToAddPoints = 10;

		[Tooltip("The minimum number of points which can be distributed among the ships.")]
		public int minPointsAmountToDistribute = 10;

		[Tooltip("The maximum number of points which can be distributed among the ships.")]
		public int maxPointsAmountToDistribute = 50;

		#region RandomEvent

		public override void Perform(Simulator simulator)
		{
			// The int overloads exclude the maximum, so the defaults give 1 to 9 ships and 10 to
			// 49 points.
			int shipsAmount = UnityEngine.Random.Range(minShipsToAddPoints, maxShipsToAddPoints);
			int pointsToDistribute = UnityEngine.Random.Range(minPointsAmountToDistribute, maxPointsAmountToDistribute);

			// Example: 47 points over 5 ships gives 9 each and leaves 47 - 45 = 2 for the last
			// ship.
			int pointsForOneShip = pointsToDistribute / shipsAmount;
			int remainingPoints = pointsToDistribute - pointsForOneShip * shipsAmount;
			NPCShip npcShip = null;
			for (int i = 0; i < shipsAmount; i++)
			{
				npcShip = simulator.GetRandomInvisibleShip();
				npcShip.AddPoints(pointsForOneShip);
			}

			npcShip.AddPoints(remainingPoints);
		}

		#endregion
	}
}
