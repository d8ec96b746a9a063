using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using Game.Ships;
using Game.Ships.NPC;
using UnityEngine;

namespace Game.Simulation
{
	/// <summary>
	/// Keeps the computer ships of the level: creates them hidden at the start, lists and picks
	/// them for the simulation tasks, pools their behaviour trees, brings killed ones back after a
	/// cooldown and tells when the user is still a novice.
	/// </summary>
	public class Simulator : MonoBehaviour
	{
		#region Fields

		[Tooltip("The npc ship prefab to instantiate every computer ship of the level.")]
		public NPCShip npcShipPrefab;

		[Tooltip("The weapon prefab to give every npc ship.")]
		public Weapon npcWeaponPrefab;

		[Tooltip("Mace sprites; the rider's weapon index selects the one a npc ship gets.")]
		public Sprite[] npcWeaponSprites;

		[Tooltip("Names given to the npc ships in turn, starting at a random one.")]
		public string[] shipNames;

		[Tooltip("The npc behaviour trees created by the scene; a visible npc ship takes one from the pool.")]
		public List<BehaviorTree> npcBehaviors;

		private List<NPCShip> shipsOnLevel = new List<NPCShip>();
		private List<NPCShip> invisibleShips = new List<NPCShip>();
		private Stack<BehaviorTree> behaviorsPool = new Stack<BehaviorTree>();
		private InitialShipPointsGenerator pointsGenerator = new InitialShipPointsGenerator();
		private float noviceStateEndTime;

		#endregion

		#region API

		public int totalShipsOnLevel => shipsOnLevel.Count;

		public int totalInvisibleShips => shipsOnLevel.FindAll(ship => !ship.visible).Count;

		/// <summary>
		/// True from the user ship's entry until a random time between the configured novice
		/// durations has passed, and never after the user ship has left.
		/// </summary>
		public bool noviceState => Time.time < noviceStateEndTime;

		public NPCShip GetShipOnLevel(int index)
		{
			return shipsOnLevel[index];
		}

		/// <summary>
		/// Highest points first.
		/// </summary>
		public void SortShipsByPoints()
		{
			shipsOnLevel.Sort((a, b) => b.totalPoints.value.CompareTo(a.totalPoints.value));
		}

		/// <summary>
		/// Null only when every ship on the level is visible.
		/// </summary>
		public NPCShip GetRandomInvisibleShip()
		{
			return GetRandomInvisibleShipInRange(0, shipsOnLevel.Count);
		}

		/// <summary>
		/// Picks among the invisible ships with an index from min up to max (excluded); when there
		/// is none there, it picks among all invisible ships of the level.
		/// </summary>
		public NPCShip GetRandomInvisibleShipInRange(int min, int max)
		{
			invisibleShips.Clear();
			for (int i = min; i < max && i < shipsOnLevel.Count; i++)
			{
				if (!shipsOnLevel[i].visible)
				{
					invisibleShips.Add(shipsOnLevel[i]);
				}
			}

			if (invisibleShips.Count == 0)
			{
				invisibleShips.AddRange(shipsOnLevel.FindAll(ship => !ship.visible));
				if (invisibleShips.Count == 0)
				{
					return null;
				}
			}

			return invisibleShips[Random.Range(0, invisibleShips.Count)];
		}

		/// <summary>
		/// The ship with the most points on the level, visible or not.
		/// </summary>
		public NPCShip GetLeaderShip()
		{
			NPCShip leader = shipsOnLevel[0];
			foreach (NPCShip ship in shipsOnLevel)
			{
				if (ship.totalPoints.value > leader.totalPoints.value)
				{
					leader = ship;
				}
			}
			return leader;
		}

		/// <summary>
		/// Enables and returns a pooled tree, or null when the pool is empty.
		/// </summary>
		public BehaviorTree PopBehavior()
		{
			if (behaviorsPool.Count == 0)
			{
				return null;
			}

			BehaviorTree behavior = behaviorsPool.Pop();
			behavior.enabled = true;
			return behavior;
		}

		/// <summary>
		/// Disables the tree and keeps it for the next ship to show.
		/// </summary>
		public void PushBehavior(BehaviorTree behavior)
		{
			behavior.enabled = false;
			behaviorsPool.Push(behavior);
		}

		/// <summary>
		/// Takes a killed ship off the level and returns its tree; after a random cooldown the ship
		/// comes back hidden with new points.
		/// </summary>
		public void MakeDead(NPCShip ship)
		{
			shipsOnLevel.Remove(ship);

			BehaviorTree behavior = ship.SetBehavior(null);
			if (behavior != null)
			{
				PushBehavior(behavior);
			}

			StartCoroutine(BringBack(ship));
		}

		public void OnUserShipEnterLevel()
		{
			noviceStateEndTime = Time.time + Random.Range(Config.main.minNoviceStateDuration, Config.main.maxNoviceStateDuration);
		}

		public void OnUserShipLeaveLevel()
		{
			noviceStateEndTime = 0f;
		}

		#endregion

		#region Unity methods

		private void Start()
		{
			foreach (BehaviorTree behavior in npcBehaviors)
			{
				PushBehavior(behavior);
			}

			// The +1 makes maxNpcEnemiesOnLevel itself reachable.
			int totalShips = Random.Range(Config.main.minNpcEnemiesOnLevel, Config.main.maxNpcEnemiesOnLevel + 1);
			int firstName = Random.Range(0, shipNames.Length);
			for (int i = 0; i < totalShips; i++)
			{
				CreateShip(shipNames[(firstName + i) % shipNames.Length]);
			}
		}

		#endregion

		private void CreateShip(string shipName)
		{
			NPCShip ship = Instantiate(npcShipPrefab);
			ship.MakeChildOf(transform);

			RiderSpawerAndUpdater.Instance.Spawn(ship, BaseRiderType.ENEMY_PLAYER_RIDER);

			ship.name = shipName;
			ship.color = Config.main.shipsColors[Random.Range(0, Config.main.shipsColors.Length)];
			ship.weaponPrefab = npcWeaponPrefab;
			ship.maceSprite = npcWeaponSprites[ship.rider.riderDataEntity.setProfile.weaponIndex];

			// Create hides the ship; ShowBotsNearUser shows it near the user.
			ship.Create();
			AddToLevel(ship);
		}

		private void AddToLevel(NPCShip ship)
		{
			shipsOnLevel.Add(ship);
			Environment.main.RegisterNewShip(ship);
			ship.AddPoints(pointsGenerator.GetPoints());
		}

		private IEnumerator BringBack(NPCShip ship)
		{
			yield return new WaitForSeconds(Random.Range(Config.main.minCooldownBeforeSpawnShip, Config.main.maxCooldownBeforeSpawnShip));

			AddToLevel(ship);
		}
	}
}
