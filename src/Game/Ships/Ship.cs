/*
 * Base for ships made of a body, a tail, a weapon and a radar. Create instantiates the parts from
 * prefabs, lets the tail link and place them, and then hides the ship. Fire detaches the weapon,
 * and ReturnWeapon starts its search for the tail. FixedUpdate and the optional IApplyReturnWeapon
 * loop then call TryAttachWeapon, which reattaches the weapon once a raycast from the tail end
 * finds it near enough. Points are turned into a weapon scale through ConvertPointsToWeaponSize,
 * and Ruin resets points, victims, weapon and tail. A static map from GameObject to Ship is kept
 * in step by Awake and OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core;
using Core.Security;

namespace Game.Ships {

[RequireComponent (typeof (HingeJoint2D))]
[RequireComponent (typeof (ShipTailSection))]
[RequireComponent (typeof (ShipBirthState))]
public abstract class Ship : GameEntity2D {
	/// <summary>
	/// Filled in Awake and cleared in OnDestroy, so it holds every ship whose object has not been
	/// destroyed.
	/// </summary>
	public static Dictionary<GameObject, Ship> createdShips = new Dictionary<GameObject, Ship>();

	[HideInInspector]
	public Rider rider;

    [HideInInspector]
    public Sprite maceSprite;

	[Tooltip("The ship tail prefab to instantiate the real tail connected to the ship.")]
    public Tail tailPrefab;
	[Tooltip("The ship weapon prefab to instantiate the real ship weapon.")]
    public Weapon weaponPrefab;
	[Tooltip("The ship radar prefab to instantiate the real ship radar.")]
    public Radar radarPrefab;

    public delegate float ConvertPointsToWeaponScaleDelegate(EncryptedInt points);
	/// <summary>
	/// May be left null, in which case AddPoints does not resize the weapon; mass calls it
	/// directly, so it must be set before mass is read. Ruin uses Enlarge(1) as the reset scale.
	/// </summary>
	public ConvertPointsToWeaponScaleDelegate ConvertPointsToWeaponSize;

	public Tail tail { get; private set; }
	public Weapon weapon { get; private set; }
	public bool weaponDetached { get; private set; }
	public TailSection tailSection { get; private set; }
	public EncryptedInt totalVictims { get; private set; }
	public bool visible { get; private set; }
	public bool constructed { get; private set; }
	public ShipBirthState birthState { get; private set; }

	public EncryptedInt totalPoints { get; private set; }
	public Vector3 tailEndPosition => tail.endPosition;
    public Vector2 tailAnchor => hingejoing.anchor;
	public Vector3 velocity => engine.velocity;

	/// <summary>
	/// Axis-aligned box around both the ship's circle and the weapon's circle, each treated as a
	/// square of side 2 × volumeRadius. Example: ship at (0,0) with radius 2 and weapon at (5,0)
	/// with radius 1 give left -2, right 6, top 2 and bottom -2, so center (2,0) and size (8,4).
	/// The spawner tests this box against obstacles.
	/// </summary>
	public Bounds boundingBox {
		get {
			float leftPos = position.x - volumeRadius;
			float rightPos = position.x + volumeRadius;
			float topPos = position.y + volumeRadius;
			float botPos = position.y - volumeRadius;

			float weaponLeft = weapon.position.x - weapon.volumeRadius;
			float weaponRight = weapon.position.x + weapon.volumeRadius;
			float weaponTop = weapon.position.y + weapon.volumeRadius;
			float weaponBot = weapon.position.y - weapon.volumeRadius;

			float left = Mathf.Min(weaponLeft, leftPos);
			float right = Mathf.Max(weaponRight, rightPos);
			float top = Mathf.Max(weaponTop, topPos);
			float bot = Mathf.Min(weaponBot, botPos);

			Vector3 center = new Vector3((right + left) / 2, (top + bot) / 2);
			Vector3 size = new Vector3(right - left, top - bot);

			return new Bounds(center, size);
		}
	}

    /// <summary>
    /// Scale above 1, times 5, truncated: a scale of 1.7 gives 0.7 × 5 = 3.5, which becomes 3.
    /// </summary>
    public EncryptedInt mass => new EncryptedInt((int)((ConvertPointsToWeaponSize(totalPoints) - 1) * 5));
    public EncryptedInt time
    {
        get
        {
            // Floors the protected session timer, so 12.9 s reads as 12; nothing in this class
            // advances it.
            int secondsElapsed = Mathf.FloorToInt(currentSessionTime);
            return new EncryptedInt(secondsElapsed);
        }
    }

    /// <summary>
    /// Poll intervals for IApplyReturnWeapon: 0.2 s while the weapon is detached and 0.5 s while it
    /// is attached.
    /// </summary>
    private float minWaitTimeForApplyReturnWeapon = 0.2f;
    private float maxWaitTimeForApplyReturnWeapon = 0.5f;
    private float currentWaitTimeForApplyReturnWeapon = 0.5f;
    private IEnumerator coroutine_ApplyReturnWeapon;

    public void StartCoroutine_ApplyReturnWeapon()
    {
        // Each call replaces the stored enumerator, so only the most recently started loop can be
        // stopped through StopCoroutine_ApplyReturnWeapon.
        coroutine_ApplyReturnWeapon = IApplyReturnWeapon();
        StartCoroutine(coroutine_ApplyReturnWeapon);
    }

    public void StopCoroutine_ApplyReturnWeapon()
    {
        if (coroutine_ApplyReturnWeapon != null)
            StopCoroutine(coroutine_ApplyReturnWeapon);
    }

    [Tooltip("Used to check if the ship is inside the camera viewport.")]
	public float volumeRadius = 2;
    [Tooltip("Duration of shock effect in seconds.")]
    public float shockDuration = 1;

	protected ShipEngine engine; // each ship has a different engine movement way.
	/// <summary>
	/// MakeInvisible hides only when both this flag and the weapon's flag are false, so a ship
	/// stays shown while its detached weapon is still on screen.
	/// </summary>
	private bool insideCameraViewport;
	private HingeJoint2D hingejoing;
	private Radar radar;
	[HideInInspector]
	public Color color;

    /// <summary>
    /// Gathered in Create after the parts exist, so child effects are included; Hide, Shock and
    /// WaitForShockEnd iterate it, so it must be set before Create calls Hide.
    /// </summary>
    private _2dxFX_LightningBolt[] bolts;
    private Coroutine shockCoroutine;

    protected float currentSessionTime;

    protected override void Awake() {
		base.Awake();
        tailSection = GetComponent<TailSection>();
		engine = GetComponent<ShipEngine>();
        hingejoing = GetComponent<HingeJoint2D>();
        birthState = GetComponent<ShipBirthState>();
        // A repeated Awake on the same GameObject overwrites the earlier entry.
        createdShips[gameObject] = this;

        totalPoints = new EncryptedInt(0);
        totalVictims = new EncryptedInt(0);
    }

    private void OnDestroy()
    {
        createdShips.Remove(gameObject);
    }

    /// <summary>
    /// Call once, after color, maceSprite and name are set. The order matters: Connect needs the
    /// weapon and radar instances, and the tint and name are applied before Hide deactivates the
    /// object.
    /// </summary>
    public void Create() {
		// the pieces
		tail = Instantiate(tailPrefab);
		tail.MakeChildOf(transform);
		weapon = Instantiate(weaponPrefab);
		weapon.transform.parent = transform;
        radar = Instantiate(radarPrefab);
        radar.transform.parent = transform;

		// this connects all
		tail.Connect(this, weapon, radar);
		weapon.ConnectTo(this);

		// looks
		Colorize();
		tail.Colorize(color);
        weapon.Colorize(color);
        radar.Colorize(color);
        weapon.SetUpMaceSprite(maceSprite);

		constructed = true;

        bolts = GetComponentsInChildren<_2dxFX_LightningBolt>();

		ShipNameText nameText = GetComponentInChildren<ShipNameText>();
		nameText.Setup(name, color);

		// After this the ship shows only through MakeVisible, which the spawner and
		// EnterCameraViewport call.
		Hide(); // initially
	}

	private void Colorize() {
		SpriteRenderer renderer = GetComponentInChildren<SpriteRenderer>();
		renderer.color = color;
	}

	public void MakeChildOf(Transform parent) {
		transform.parent = parent;
	}

    /// <summary>
    /// Unparenting lets the weapon move on its own, and minimum drag lets it travel freely. The
    /// flag makes repeat calls do nothing while the weapon is already out.
    /// </summary>
    protected void Fire() {
        if (weaponDetached == false) {
            tail.DetachWeapon();
            weapon.transform.parent = null;
            weaponDetached = true;
			weapon.SetRigidBodyMinDrag();
        }
    }

    /// <summary>
    /// Does not reattach; it only starts the search and turns the radar on. The actual attach
    /// happens later in TryAttachWeapon.
    /// </summary>
    protected void ReturnWeapon() {
        if (weaponDetached) {
            weapon.SearchForTail();
			radar.Activate();
        }
    }

	protected void CancelWeaponSearchForTail() {
		weapon.StopSearchingForTail();
        radar.Deactivate();
    }

    private void FixedUpdate() {
        // Runs every physics step while the weapon searches, so attach checks happen at the fixed
        // rate.
        if (weapon.searchingForTail) {
            TryAttachWeapon();
        }
    }

    protected void TryAttachWeapon() {
        // The ray starts at the tail end, points at the weapon center, is as long as the distance
        // between them and hits only the weapon's layer. If another object on that layer is hit
        // first, nothing changes this step.
        Vector3 direction = weapon.position - tailEndPosition;
        float distance = direction.magnitude;
        int weaponLayerMask = 1 << weapon.gameObject.layer; // match only in weapon layer
        RaycastHit2D hit = Physics2D.Raycast(tailEndPosition, direction.normalized, distance, weaponLayerMask);
        if (hit.collider == null) {
            return;
        } else if (hit.collider.gameObject == weapon.gameObject) {
            // hit.distance reaches the collider surface, and the weapon radius is subtracted from
            // it: a hit at 1.5 with volumeRadius 1 gives 0.5, which is then compared with the
            // attach and search thresholds.
            float distanceFromWeapon = hit.distance - weapon.volumeRadius;

            if (distanceFromWeapon < Config.main.minDistanceToAttachWeapon) {
                AttachWeapon();
            } else if (distanceFromWeapon < Config.main.minDistanceToSearchForTailWeapon) {
                weapon.SearchForTail();
            } else {
				weapon.StopSearchingForTail();
			}
        }
    }

	/// <summary>
	/// Reverses Fire: relinks the tail, ends the search and turns the radar off, reparents the
	/// weapon, clears the flag and restores maximum drag. Ruin repeats the same steps inline.
	/// </summary>
	protected virtual void AttachWeapon() {
		tail.AttachWeapon();
        CancelWeaponSearchForTail();
        weapon.transform.parent = transform;
        weaponDetached = false;
		weapon.SetRigidBodyMaxDrag();
	}

    protected void SetMovingDirection(Vector2 direction) {
        engine.SetMovingDirection(direction);
    }

    protected void StopMoving() {
        engine.StopMoving();
    }

    public void EnterCameraViewport() {
		insideCameraViewport = true;
		MakeVisible();
	}

	public void LeaveCameraViewport() {
		insideCameraViewport = false;
		MakeInvisible();
	}

	public void MakeVisible() {
		gameObject.SetActive(true);
		visible = true;
	}

	public void MakeInvisible() {
		if (insideCameraViewport == false && weapon.insideCameraViewport == false) {
			Hide();
		}
	}

    public void Hide() {
        // The bolts are disabled before deactivating, so an active shock effect ends along with
        // the ship.
        System.Array.ForEach(bolts, b => b.enabled = false);

        gameObject.SetActive(false);
        visible = false;
    }

    public void Ruin() {
        // Reads the rider's profile color, so rider must be assigned before a ship is ruined.
        TempElementsManager.Instance.SpawnInPosiotion(transform.position, rider.riderDataEntity.setProfile.color);
        Hide();

		engine.StopMoving();

		// returns the weapon to the tail
		if (weaponDetached) {
			tail.AttachWeapon();
			CancelWeaponSearchForTail();
			weapon.transform.parent = transform;
			weaponDetached = false;
			weapon.SetRigidBodyMaxDrag();
		}

		totalPoints = new EncryptedInt(0);
		weapon.Enlarge(1);
		totalVictims = new EncryptedInt(0);
        // Set before ResetAppearance, which lays the tail out behind the ship using its current
        // rotation and forward.
        orientation = 90;
		tail.ResetAppearance();
	}

	public virtual void AddPoints(int points) {
		// Negative points subtract, and the total is clamped at 0: a total of 3 plus -5 gives -2,
		// which becomes 0.
		totalPoints += points;

		if (totalPoints < 0) {
			totalPoints = new EncryptedInt(0);
		}

        if (ConvertPointsToWeaponSize != null) {
            float size = ConvertPointsToWeaponSize(totalPoints);
            weapon.Enlarge(size);
        }
    }

	public virtual void KillShipAt(Vector3 position) {
        // Only counts the kill; position is unused here and is available to overrides.
        totalVictims += 1;
	}

    private void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, volumeRadius);

        Gizmos.color = Color.blue;
        Bounds b = boundingBox;
        Gizmos.DrawLine(b.min, new Vector3(b.min.x, b.max.y));
        Gizmos.DrawLine(new Vector3(b.min.x, b.max.y), b.max);
        Gizmos.DrawLine(b.max, new Vector3(b.max.x, b.min.y));
        Gizmos.DrawLine(new Vector3(b.max.x, b.min.y), b.min);
    }

    public void Shock() {
        // Only starts when the object is active, because a coroutine cannot start on an inactive
        // object. A repeated shock restarts the timer, so the bolts stay on for a full
        // shockDuration after the latest call.
        if (gameObject.activeInHierarchy)
        {
            if (shockCoroutine != null)
                StopCoroutine(shockCoroutine);
            System.Array.ForEach(bolts, b =>
            {
                b.enabled = true;
            });

            shockCoroutine = StartCoroutine(WaitForShockEnd());
        }
    }

    IEnumerator WaitForShockEnd() {
        yield return new WaitForSeconds(shockDuration);
        System.Array.ForEach(bolts, b => b.enabled = false);
    }

    public void CheckAndTryAttachWeapon() {
        if (weaponDetached == true) {
            // need to check it frequently while it is too close
            float distanceFromWeapon = Vector3.Distance(position, weapon.position) - weapon.volumeRadius;
            if (distanceFromWeapon < Config.main.minDistanceToAttachWeapon || distanceFromWeapon < Config.main.minDistanceToSearchForTailWeapon) {
                TryAttachWeapon();
            }
        }
    }

    // apply return weapon
    private IEnumerator IApplyReturnWeapon()
    {
        // Loops until it is stopped or the object is disabled or destroyed. It picks the interval
        // before each wait from the current weaponDetached state.
        while (true)
        {
            if (weaponDetached)
                currentWaitTimeForApplyReturnWeapon = minWaitTimeForApplyReturnWeapon;
            else
                currentWaitTimeForApplyReturnWeapon = maxWaitTimeForApplyReturnWeapon;

            yield return new WaitForSeconds(currentWaitTimeForApplyReturnWeapon);
            CheckAndTryAttachWeapon();
        }
    }
}

}
