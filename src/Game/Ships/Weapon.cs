/*
 * Serves as a ship's physical weapon. It registers itself in a static map keyed by its GameObject,
 * and homes toward its ship's tail end while searching. On contact it reports enemy ships as
 * killed, with its own ship as the killer. It passes viewport changes and points on to its ship,
 * and sets its drag and scale. ConnectTo must run before any collision or viewport call, because
 * those read ship.
 */
using Core;
using Game.Field;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Ships
{
	[RequireComponent(typeof(Rigidbody2D))]
	public class Weapon : GameEntity2D
	{
		/// <summary>
		/// Filled in Awake and emptied in OnDestroy, so any live weapon can be found from its
		/// GameObject.
		/// </summary>
		public static Dictionary<GameObject, Weapon> createdWeapons = new Dictionary<GameObject, Weapon>();

		private CircleCollider2D weaponCollider;
		private AttachWeapon attachWeapon;

		public float rigidBodyMinDrag = 0.5f;
		public float rigidBodyMaxDrag = 25f;

		#region Properties

		public Ship ship { get; private set; }
		public bool searchingForTail { get; private set; }
		public Rigidbody2D rigidBody { get; private set; }
		public bool insideCameraViewport { get; private set; }

		public float radius {
			get { return weaponCollider.radius; }
		}

		public float volumeRadius {
			// Scales the collider radius by the x scale set in Enlarge. For example, radius 0.5
			// after Enlarge(3) gives 1.5. This is the radius the viewport overlap checks use.
			get { return radius * transform.localScale.x; }
		}

		#endregion

		public void ConnectTo(Ship ship)
		{
			this.ship = ship;
			// The ship is stored before the trigger is enabled, because the trigger's callbacks
			// read it.
			attachWeapon.ConnectTo(ship);
		}

		public void Colorize(Color color)
		{
			SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
			spriteRenderer.color = color;
		}

		#region Unity methods

		protected override void Awake()
		{
			base.Awake();
			weaponCollider = GetComponent<CircleCollider2D>();
			rigidBody = GetComponent<Rigidbody2D>();
			attachWeapon = GetComponentInChildren<AttachWeapon>();

			createdWeapons[gameObject] = this;
		}

		private void OnDestroy()
		{
			createdWeapons.Remove(gameObject);
		}

		private void FixedUpdate()
		{
			if (searchingForTail)
			{
				// The force toward the tail end has a size equal to weaponMaxSpeed. The velocity
				// is then capped at that same value, so homing cannot keep speeding up.
				rigidBody.AddForce((ship.tailEndPosition - position).normalized * Config.main.weaponMaxSpeed);
				rigidBody.velocity = Vector2.ClampMagnitude(rigidBody.velocity, Config.main.weaponMaxSpeed);
			}
		}

		#endregion

		public void SearchForTail()
		{
			searchingForTail = true;
		}

		public void StopSearchingForTail()
		{
			searchingForTail = false;
		}

		private void OnCollisionEnter2D(Collision2D collision)
		{
			// The inactive check keeps ships that are already deactivated from being reported
			// again. The victim is looked up in Ship.createdShips, and the morgue distributes the
			// points.
			if (IsEnemyShip(collision.gameObject) && collision.gameObject.activeInHierarchy)
			{
				Environment.main.ProcessShipKilledEvent(Ship.createdShips[collision.gameObject], ship, Environment.main.morgue);
			}
		}

		private bool IsEnemyShip(GameObject gameObject)
		{
			// Any object tagged "Ship" counts as an enemy unless it is this weapon's own ship.
			return gameObject.CompareTag("Ship") && gameObject != ship.gameObject;
		}

		#region Camera events processing

		public void EnterCameraViewport()
		{
			insideCameraViewport = true;
			ship.MakeVisible();
		}

		public void LeaveCameraViewport()
		{
			insideCameraViewport = false;
			ship.MakeInvisible();
		}

		#endregion

		#region Ship's reaction

		public virtual void AddPoints(int points)
		{
			ship.AddPoints(points);
		}

		#endregion

		public void Enlarge(float scale)
		{
			// The two-argument Vector3 constructor sets z to 0.
			transform.localScale = new Vector3(scale, scale);
		}

		public void SetUpMaceSprite(Sprite sprite)
		{
			SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
			spriteRenderer.sprite = sprite;
		}

		#region Rigidbody forces

		private void SetRigidBodyDrag(float value)
		{
			rigidBody.drag = value;
		}

		public void SetRigidBodyMinDrag()
		{
			SetRigidBodyDrag(rigidBodyMinDrag);
		}

		public void SetRigidBodyMaxDrag()
		{
			SetRigidBodyDrag(rigidBodyMaxDrag);
		}
		#endregion
	}
}
