/*
 * Builds the single user ship in Start from the first ship and weapon prefabs, spawns its rider
 * and sets its name, weapon and sprite. It then hands that ship to the base spawner once per life.
 * The shipCreated flag gates GetShipToSpawn: PostProcessSpawnedShip sets it, and the
 * USER_SHIP_RESPAWN event clears it.
 */
using Game.Profiles;
using UnityEngine;

namespace Game.Ships.User
{
	public class UserShipSpawner : ShipSpawner
	{
		[Tooltip("Ship prefabs to create a user ship.")]
		public UserShip[] userShipsPrefabs;

		[Tooltip("Weapon prefabs to create a user ship.")]
		public UserWeapon[] userWeaponPrefabs;

		[Tooltip("Weapon sprites to create a user ship.")]
		public Sprite[] userWeaponSprites;

		private UserShip userShip;
		private bool shipCreated;

		#region Unity methods

		private void Awake()
		{
			ListenTo(GameEvent.USER_SHIP_RESPAWN, OnUserShipRespawn);
		}

		private void OnDestroy()
		{
			Ignore(GameEvent.USER_SHIP_RESPAWN, OnUserShipRespawn);
		}

		private void Start()
		{
			var shipPrefab = userShipsPrefabs[0];
			userShip = Instantiate(shipPrefab);
			userShip.MakeChildOf(transform);

			RiderSpawerAndUpdater.Instance.Spawn(userShip, BaseRiderType.ENEMY_PLAYER_RIDER);

			userShip.name = GetShipName();
			userShip.weaponPrefab = userWeaponPrefabs[0];

			// The profile's weapon index selects the mace sprite, so it must be a valid index into
			// userWeaponSprites.
			int index = userShip.rider.riderDataEntity.setProfile.weaponIndex;
			userShip.maceSprite = userWeaponSprites[index];
			userShip.color = Color.white;

			userShip.Create();
		}

		#endregion

		private static Color GetShipColor()
		{
			return Config.main.shipsColors[Profile.main.selectedColorIndex];
		}

		private void OnUserShipRespawn()
		{
			shipCreated = false;
		}

		protected override Ship GetShipToSpawn()
		{
			// Returns null after a spawn until a respawn event clears the flag, so the same ship
			// is not spawned twice per life.
			return shipCreated ? null : userShip;
		}

		protected override void PostProcessSpawnedShip(Ship ship)
		{
			shipCreated = true;
			// The stored bonus is added once and then zeroed, so a later spawn does not add it
			// again.
			ship.AddPoints(Profile.main.pointsBonus);
			Profile.main.pointsBonus = 0;
			RiderSpawerAndUpdater.Instance.ReUpdateEquipment(userShip.rider);
		}

		private string GetShipName()
		{
			return Profile.main.nickname;
		}

		protected override Vector3 GetNewShipPosition()
		{
			// Early sessions spawn at the origin. Each such spawn increments and saves the session
			// count, so after totalEnjoyWeaponSizeSessions of them, spawns switch to random
			// positions.
			if (Profile.main.totalPlayedSessions < Config.main.totalEnjoyWeaponSizeSessions)
			{
				Profile.main.totalPlayedSessions++;
				Profile.main.Save();

				return Vector3.zero;
			}

			// The normalized point gives only a random direction. The distance uses the float
			// overload, so with a level size of 100 the ship lands up to 50 units from the origin.
			Vector3 position = Random.insideUnitCircle;
			float distance = Random.Range(0, Config.main.levelMovingAreaSize / 2f);
			return position.normalized * distance;
		}
	}
}
