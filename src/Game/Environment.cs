using Core;
using Core.Security;
using Game.Field;
using Game.Ships;
using Game.Ships.NPC;
using Game.Ships.User;
using Game.Simulation;
using System.Collections;
using UnityEngine;
using Game.Foods;
using Core.Audio;
using Core.Cameras;

namespace Game
{
    /// <summary>
    /// The LevelEnvironment class is the main class for each scene where the game activity takes place.
    /// It creates music and general sound effects, handling the foods and obstacles creation, generating npc ships, simulating, supports leaderboard, determines how to process killing ships, listens notifications and etc.
    /// </summary>
	[RequireComponent (typeof (FoodSpawner))]
	[RequireComponent (typeof (LeaderBoard))]
	[RequireComponent (typeof (PointsToWeaponScaleConverter))]
    [RequireComponent(typeof(Morgue))]
	[RequireComponent (typeof (Simulator))]
	public class Environment : BaseGameEntity
	{
        /// <summary>
        /// Gets the singleton environment object.
        /// </summary>
        public static Environment main { get; private set; }

        #region Fields

		[Tooltip ("Pause in seconds before to show the game over widget after the killing of the user ship.")]
		public float cooldownBeforeGameOver = 2f;

		private ShakingFollowCamera followCamera;	

		private LeaderBoard leaderBoard;

		private PointsToWeaponScaleConverter pointsToScaleConverter;

        #endregion

        #region API

        public UserShip userShip { get; private set; }		

		public FoodSpawner foodSpawner { get; private set; }

        public Morgue morgue { get; private set; }

        // The simulator reuses the class instances for optimization/storage memory purprosed.
        public Simulator simulator { get; private set; }

		private void Awake ()
		{
            // The last Environment to wake becomes main; older ones are not destroyed.
            main = this;

			foodSpawner = GetComponent<FoodSpawner> ();
			leaderBoard = GetComponent<LeaderBoard> ();
			pointsToScaleConverter = GetComponent<PointsToWeaponScaleConverter> ();
            morgue = GetComponent<Morgue>();
			simulator = GetComponent<Simulator> ();
		}
        
		private void Start ()
		{
			// Looked up in Start, after every Awake has run, because RegisterUserShip needs the
			// camera.
			followCamera = Camera.main.GetComponent<ShakingFollowCamera> ();
		}

		/// <summary>
		/// Call it when a new ship added to the scene.
		/// </summary>
		public void RegisterNewShip (Ships.Ship ship)
		{
			if (ship is UserShip)
				RegisterUserShip (ship as UserShip);

			leaderBoard.AddShip (ship);

			ship.ConvertPointsToWeaponSize += pointsToScaleConverter.GetScale;
		}

        /// <summary>
        /// Call it in order to start following the specified ship with the camera,
        /// The leader board is activated.
        /// </summary>
		private void RegisterUserShip (UserShip ship)
		{
			leaderBoard.enabled = true;
			userShip = ship;
			followCamera.target = ship.transform;

			simulator.OnUserShipEnterLevel ();
		}

		/// <summary>
		/// The method causes the victim ship dies and drops out from the leader board and the simulator.
		/// </summary>
		/// <param name="victim">The victim ship.</param>
		/// <param name="killer">The killer ship.</param>
        /// <param name="pointsDistributor">The class which determines food generating placed after ship has died.</param>
		public void ProcessShipKilledEvent (Ships.Ship victim, Ships.Ship killer, IPointsDistributor pointsDistributor)
		{
			// Shake only when the user's ship is involved, so kills between NPCs elsewhere on the
			// map do not move the view.
			if (victim == userShip || killer == userShip)
				followCamera.Shake ();

			killer.AddPoints (Config.main.pointsForKillingShips);
			// Uses the victim's weapon position, so this has to run before KillShip ruins the
			// victim.
			killer.KillShipAt (victim.weapon.position);
			KillShip (victim, killer.transform, pointsDistributor);

			if (killer == userShip)
				Notify (GameEvent.USER_SHIP_KILLS_UPDATED, killer.totalVictims.value);
		}

		/// Delegate by a method to process killing a ship using an obstacle.
		/// <param name="victim">The victim ship.</param>
		/// <param name="killer">The killer obstacle.</param>
		public void ProcessShipKilledEvent (Ships.Ship victim, Obstacle killer)
		{
			if (victim == userShip)
				followCamera.Shake ();

			KillShip (victim, killer.transform, morgue);
		}

		private void KillShip (Ships.Ship victim, Transform killer, IPointsDistributor pointsDistributor)
		{
            // if the user ship is protected we don't kill it
			if (victim == userShip && userShip.godMode)
				return;

			// Release the camera before the ship is ruined so that it never follows a dead
			// transform.
			if (followCamera.target == victim.transform)
				followCamera.target = null;

			leaderBoard.RemoveShip (victim);

			if (victim == userShip) {
				leaderBoard.enabled = false;
				userShip = null;

                SimpleSoundPlayer.main.PlaySound("game_over");
				// The stats are captured now, because userShip is cleared and the ship is ruined
				// before the delay ends.
				StartCoroutine (WaitForGameOver (victim.totalPoints, victim.totalVictims, victim.mass, victim.time));

				simulator.OnUserShipLeaveLevel ();
			} else {				
                if (userShip != null && killer == userShip.transform)
                    SimpleSoundPlayer.main.PlaySound("kill");

                // UserShip uses a more complicated model so we need to kill only regular ships.
                simulator.MakeDead (victim as NPCShip);
			}
            
            // Food is spawned from the victim's points before Ruin runs, while its state is still
            // intact.
            pointsDistributor.DistributePointsFrom (victim);

			victim.Ruin ();            
            // Unsubscribed so a reused ship does not pick up the converter twice when it registers
            // again.
            victim.ConvertPointsToWeaponSize -= pointsToScaleConverter.GetScale;		
        }

		private IEnumerator WaitForGameOver (EncryptedInt totalPoints, EncryptedInt totalVictims, EncryptedInt mass, EncryptedInt time)
		{
			yield return new WaitForSeconds (cooldownBeforeGameOver);

			Notify (GameEvent.GAME_OVER, totalPoints, totalVictims, mass, time);
		}

        #endregion
    }
}
