/*
 * Holds the game's tunable values as public fields of a MonoBehaviour, so Unity serializes them
 * and lets them be edited in the inspector, with the field initializers as defaults. The static
 * main field points at the first instance to run Awake. Awake keeps that object alive across scene
 * loads and destroys any later copy, so every scene reads the same values through Config.main.
 * Config.main stays null until that first Awake has run, so code that reads it earlier gets null.
 * levelMovingAreaSize is computed again on each read, so it always follows the current speed and
 * travel duration.
 */
using UnityEngine;

namespace Game
{
	// Global constants across all scenes.
	public class Config : MonoBehaviour
	{
		/// <summary>
		/// Header attributes only group the fields that follow in the inspector; they change
		/// neither values nor serialization.
		/// </summary>
		[Header ("Ship Settings")]

		[Tooltip ("The maximum ship speed.")]
		public float shipMaxSpeed = 10f;

		[Tooltip ("The ship acceleration.")]
		public float shipAcceleration = 10f;

		[Tooltip ("The maximum ship angular speed.")]
		public float shipMaxAngularSpeed = 720f;

		[Tooltip ("The maximum ship angular speed.")]
		public float shipAngularAcceleration = 1080f;

		[Tooltip ("The timeout before the ship begins rotation to reach the target direction.")]
		public float shipRotationCooldown = .5f;

		[Tooltip ("Time in seconds during which a newly spawned ships is protected from the weapon of other ships.")]
		public float shipBirthDuration = 3f;

		[Tooltip ("When the ship is just spawned it blinks. The duraion in seconds of one blink is specified by this parameter.")]
		public float shipBlinkingDuration = .5f;

		[Tooltip ("The total number of points the ship can save up while its weapon is detached.")]
		public int shipPointsStorageVolume = 1000;

		[Tooltip ("When the distance between ship and weapon exceeds this value the ship begins to lose points.")]
		public float maxSafeDistanceToWeapon = 20f;

		[Tooltip ("When the distance between ship and weapon exceeds this value the ship attach weapon")]
		public float minDistanceToAttachWeapon = 10f;

		[Tooltip ("When the distance between ship and weapon exceeds this value the ship on SearchForTail weapon")]
		public float minDistanceToSearchForTailWeapon = 15f;

        [Tooltip ("Home many points in food a ship with a zero mass weapon brings after it has been killed.")]
        public int totalPointsForShipWithZeroMassWeapon = 5;

		/// <summary>
		/// The Range attribute below only limits the inspector slider to 0 through 1; a value
		/// assigned from code is not clamped.
		/// </summary>
		[Tooltip ("What fraction of a killed ship points is converted to food which appear on a level after the ship death.")]
		[Range (0f, 1f)]
		public float shipPointsFraction = .5f;

		/// <summary>
		/// This array has no initializer, so its contents exist only as they are set on the
		/// serialized object in the inspector.
		/// </summary>
		[Header ("Weapon Sizes Settings")]
		[Tooltip ("Array each element of which means how many points the ship should get to achive the element number scale. For example Element 2 means scale 2.")]
		public int[] weaponSizesPoints;

		[Header ("Tail settings")]

		[Tooltip ("The strangth factor indicates how fast the tail straighten after ship rotation.")]
		public float tailGravity = 2f;

		[Tooltip ("The tail segment length. The less value causes the more accurate tail simulation but the less performance.")]
		public float tailSectionLength = 1f;

		[Tooltip ("The tail length in segments.")]
		public int tailTotalSegments = 10;

		[Tooltip ("The tail width in unity units.")]
		public float tailWidth = .2f;

		[Header ("Weapon Settings")]

		[Tooltip ("The maximum moving speed of a weapon when it searches for the tail.")]
		public float weaponMaxSpeed = 10f;

		[Tooltip ("The distance between a weapon and a tail end at which the weapon attached to the tail end.")]
		public float weaponAttachDistance = .5f;

		/// <summary>
		/// With the default shipMaxSpeed of 10, the slider range of 30 to 120 seconds gives a
		/// levelMovingAreaSize between 300 and 1200 units.
		/// </summary>
		[Header ("Level Settings")]

		[Tooltip ("The duration of the ship travelling from one edge of the level to another in seconds.")]
		[Range (30f, 120f)]
		public float alongLevelTravelDuration = 30f;

		[Tooltip ("The number of moving zone belts to spread the food, obstacles and ships.")]
		public int totalMovingAreaBelts = 3;

		[Tooltip ("The total number of first places which should be shown in the leaderboard.")]
		public int totalLeadersInLeaderboard = 5;

		/// <summary>
		/// Each min/max pair in this class, such as these novice durations, is two independent
		/// fields; nothing here orders or clamps them, so keep each minimum at or below its maximum
		/// when editing.
		/// </summary>
		[Tooltip ("The minimum duration in seconds from the game start while the user receives weak enemies.")]
		public float minNoviceStateDuration = 30;

        [Tooltip("The maximum duration in seconds from the game start while the user receives weak enemies.")]
        public float maxNoviceStateDuration = 60;

		[Tooltip ("Total points the agressor ship receives when has killed another ship.")]
		public int pointsForKillingShips = 40;
        
        [Tooltip("The total number of sessions the user ship should be spawned at the Origin.")]
        public int totalEnjoyWeaponSizeSessions = 4;

		[Header ("AI Settings")]

		[Tooltip ("The minimum number of npc ships which should be on the level simultaneously.")]
		public int minNpcEnemiesOnLevel = 40;

		[Tooltip ("The maximum number of npc ships which should be on the level simultaneously.")]
		public int maxNpcEnemiesOnLevel = 80;

		[Tooltip ("How often to update the number of npc enemis on the level in seconds.")]
		public float npcAmountUpdateRate = 60;

		[Tooltip ("The maximum number of ships which can be removed from the game during the amount update.")]
		public int maxNpcShipsLeavingGame = 5;

		[Tooltip ("The maximum number of ships which can be added to the game during the amount update.")]
		public int maxNpcShipsEnteringGame = 5;

		[Tooltip ("The minimum amount of time in seconds should passed before to create a new ship instead of killed one.")]
		public float minCooldownBeforeSpawnShip = 1f;

		[Tooltip ("The maximum amount of time in seconds should passed before to create a new ship instead of killed one.")]
		public float maxCooldownBeforeSpawnShip = 5;

        [Tooltip("The maximum number of visible npc ships.")]
        public int maxVisibleNpc = 3;

        /// <summary>
        /// There is no initializer here, so the value is 0 unless it is set in the inspector.
        /// </summary>
        [Tooltip("The minimum number of visible npc ships.")]
        public int minVisibleNpc;

        [Tooltip("The visible npc amount update rate in seconds.")]
        public float totalVisibleNpcUpdateRate = .5f;
        
        /// <summary>
        /// This field has no Header or Tooltip of its own, so the inspector shows it in the AI
        /// Settings group.
        /// </summary>
        public ChanceProbabilityPointsTable[] chanceProbabilityPointsTable;

		[Header ("Static Food Settings")]

		[Tooltip ("Minimum pause between static food amount update in seconds.")]
		public float minStaticFoodUpdateRate = 1;

		[Tooltip ("Maximum pause between static food amount update in seconds.")]
		public float maxStaticFoodUpdateRate = 5;

		[Tooltip ("Miminum number of static food on the level.")]
		public int minStaticFoodAmount = 100;

		[Tooltip ("Maximum number of static food on the level.")]
		public int maxStaticFoodAmount = 200;

		[Tooltip ("The amount of points the static food gives to the ship.")]
		public int pointsFromStaticFood = 1;

		/// <summary>
		/// The tooltip asks for one element per belt, but nothing in this class ties the array
		/// length to totalMovingAreaBelts; keep the two in step when editing.
		/// </summary>
		[Tooltip ("Distribution of static food by the area belts. Each element specifies the percent from the maximum food amount that should be instantiated in a correstponding belt.")]
		public float[] staticFoodDistribution;

		[Header ("Moving Food Settings")]

		[Tooltip ("Moving food max speed.")]
		public float movingFoodMaxSpeed = 10;

		[Tooltip ("Moving food max acceleration.")]
		public float movingFoodMaxAcceleration = 5;

		[Tooltip ("Moving food max angular speed.")]
		public float movingFoodMaxAngularSpeed = 720f;

		[Tooltip ("Moving food max angular acceleration.")]
		public float movingFoodMaxAngularAcceleration = 720;

		[Tooltip ("Specifies the distance between the moving food and a ship from which the moving food start evading the ship.")]
		public float movingFoodViewRadius = 5f;

		[Tooltip ("Minimum pause between moving food amount update in seconds.")]
		public float minMovingFoodUpdateRate = 1;

		[Tooltip ("Maximum pause between moving food amount update in seconds.")]
		public float maxMovingFoodUpdateRate = 5;

		[Tooltip ("Miminum number of moving food on the level.")]
		public int minMovingFoodAmount = 50;

		[Tooltip ("Maximum number of moving food on the level.")]
		public int maxMovingFoodAmount = 100;

		[Tooltip ("The amount of points the moving food gives to the ship.")]
		public int pointsFromMovingFood = 4;

		[Tooltip ("Distribution of moving food by the area belts. Each element specifies the percent from the maximum food amount that should be instantiated in a correstponding belt.")]
		public float[] movingFoodDistribution;

		[Header ("Obstacles Settings")]

		[Tooltip ("The amount of points a ship loses when hit an obstacle.")]
		public int obstacleShipPointsPenalty = 10;

		[Tooltip ("The force applying to a ship to move it away from an obstacle after a hit.")]
		public float obstacleHitForce = 100;

		/// <summary>
		/// As with the food distributions, the length of this array is set only in the inspector.
		/// </summary>
		[Tooltip ("The distribution of obstacles by the moving area zones.")]
		public MovingZoneObstacleSettings[] obstacleByZoneSettings;

		[Header ("Ship Colors")]

		[Tooltip ("Possible ships colors in the game. When the ship is spawned its color selects randomly.")]
		public Color[] shipsColors;

		[Header ("Food Colors")]

		[Tooltip ("Possible food colors in the game. When the food is spawned its color selects randomly.")]
		public Color[] foodColors;

		[Header ("Store Settings")]

		[Tooltip("Prices for ship. Element 0 - for the first ship, Element 1 - for the second and so on. The price 0 means unlocked ship.")]
		public int[] shipPrices;

		[Tooltip("Prices for ship. Element 0 - for the first weapon, Element 1 - for the second and so on. The price 0 means unlocked weapon.")]
		public int[] weaponPrices;

		[Header ("View ads video settings")]

		[Tooltip ("The total number of points the user receives when has watched the whole reward video ad and starts a new game.")]
		public int rewardVideoAdAward = 10;

		/// <summary>
		/// Awake assigns this field. It is public and static, so any code can read or replace it,
		/// and it stays null until the first Config object has woken.
		/// </summary>
		public static Config main;

		// While the length of an every level belt is equal, each belt consists of several level zones which have different length. Each zone is described with the MovingZoneObstacleSettings class.
		// The zone length depends on the ship speed, the number of zones in all belts and the travel duration. It's property levelMovingAreaSize specifies the mentioned value.		
		public float levelMovingAreaSize {
			get {
				// For example, the defaults give 10 * 30 = 300 units. The value is not cached, so
				// changing either field at run time changes every later read.
				return shipMaxSpeed * alongLevelTravelDuration;
			} 
		}

		/// <summary>
		/// The first Config to wake claims main; any Config that wakes after it destroys itself.
		/// </summary>
		private void Awake()
		{
			// Unity's overloaded equality makes a destroyed Config compare equal to null, so once
			// the kept object is gone, a new instance can take its place.
			if (main != null) {
				// Destroy removes the whole GameObject, including any other components on it. The
				// return below keeps main pointing at the original instance.
				Destroy (gameObject);
				return;
			}
			
			main = this;
			// The object survives scene loads, so when a loaded scene brings its own Config, that
			// copy takes the destroy branch above.
			DontDestroyOnLoad (gameObject);
		}
	}
}
