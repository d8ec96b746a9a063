/*
 * A kill event whose victim is the simulator's leader ship.
 */
using Game.Simulation;
using Game.Ships.NPC;
using UnityEngine;

namespace Game.Simulation.Events
{
	public class KillLeaderShipEvent : KillShipEvent
	{
		protected override NPCShip GetVictim(Simulator simulator)
		{
			return simulator.GetLeaderShip();
		}
	}
}
