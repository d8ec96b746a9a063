/*
 * Kills the victim a subclass chooses and gives its total points to a different, randomly chosen
 * invisible ship. Nothing happens when the victim is visible or when fewer than two ships are
 * invisible.
 */
using Game.UI.HUD;
using Game.Ships;
using Game.Ships.NPC;

namespace Game.Simulation.Events
{
	public abstract class KillShipEvent : RandomEvent
	{
		#region RandomEvent

		public override void Perform(Simulator simulator)
		{
			NPCShip victim = GetVictim(simulator);
			
			if (victim.visible || simulator.totalInvisibleShips < 2)
			{
				return;
			}

			NPCShip killer = simulator.GetRandomInvisibleShip();
			// Redraws until it differs from the victim; the check above leaves another invisible ship.
			while (killer == victim)
			{
				killer = simulator.GetRandomInvisibleShip();
			}
			
			// The killer's PointsSetter becomes the points distributor for this kill.
			Environment.main.ProcessShipKilledEvent(victim, killer, new PointsSetter(killer));
		}

		#endregion

		protected abstract NPCShip GetVictim(Simulator simulator);

		private class PointsSetter : IPointsDistributor
		{
			private NPCShip killer;

			public PointsSetter(NPCShip killer)
			{
				this.killer = killer;
			}

			public void DistributePointsFrom(Ship ship)
			{
				// The killer receives the victim's entire point total.
				killer.AddPoints(ship.totalPoints.value);
			}
		}
	}
}
