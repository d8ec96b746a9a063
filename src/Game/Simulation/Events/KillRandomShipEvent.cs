/*
 * A kill event whose victim is a random invisible ship.
 */
using Game.Simulation;
using Game.Ships.NPC;
using UnityEngine;

namespace Game.Simulation.Events
{
	public class KillRandomShipEvent : KillShipEvent
	{
		protected override NPCShip GetVictim(Simulator simulator)
		{
			return simulator.GetRandomInvisibleShip();
		}
	}
}
