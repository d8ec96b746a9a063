/*
 * Builds and draws a ship's tail. CreateTail spawns a chain of physics sections from the ship's
 * anchor backwards, ending in a LastTailSection that holds the weapon and radar. Each Update,
 * DrawTail feeds the anchor, section and weapon positions to the LineRenderer, and
 * UpdateChainRotation turns each section's chain child along the tail. Connect must run before
 * Update, which reads ship, weapon and the position array.
 */
using System.Collections.Generic;
using UnityEngine;
using Core;
using Core.Math;

namespace Game.Ships {

[RequireComponent (typeof (LineRenderer))]
public class Tail : MonoBehaviour {
	[Tooltip("The sorting layer order to draw the tail.")]
	public int sortingOrder;
	[Tooltip("The prefab to create first and internal tail sections.")]
	public TailSection tailSectionPrefab;
	[Tooltip("The prefab to create the last tail section connected with the ship weapon.")]
	public LastTailSection lastTailSectionPrefab;
    [Tooltip("Tail Section sprites.")]
    public Sprite[] tailSectionSprites;

	private Ship ship;
	private Weapon weapon;
	private Radar radar;
	private LastTailSection lastSection;

	private List<TailSection> sections = new List<TailSection>();
	private Vector3[] tailSectionPositions;
	public LineRenderer tailRenderer { get; private set; }
	public Vector3 endPosition => lastSection.transform.position;
	public string tagTailSection => lastSection.tag;

	public void Connect(Ship ship, Weapon weapon, Radar radar) {
		this.ship = ship;
		this.weapon = weapon;
		this.radar = radar;
		CreateTail();
	}

	public void Colorize(Color color) {
        tailRenderer.materials[0].SetColor("_Color", color);
	}

	private void Awake() {
        tailRenderer = GetComponent<LineRenderer>();
		tailRenderer.sortingLayerID = 0;
		tailRenderer.sortingOrder = sortingOrder;
		float width = Config.main.tailWidth;
        tailRenderer.startWidth = width;
        tailRenderer.endWidth = width;
    }

    private void CreateTail() {
        Vector3 sectionPosition = ship.position + VectorMath2D.RotateAroundOrigin(ship.tailAnchor, ship.orientation);
        TailSection prevSection = ship.tailSection;
        float distance = 0;
        // Creates tailTotalSegments − 1 ordinary sections, and one more last section follows. The
        // first links to the ship's own section at distance 0.
        for (int i = 0; i < Config.main.tailTotalSegments - 1; ++i) {
            prevSection = CreateSection(tailSectionPrefab, prevSection, sectionPosition, distance);
			// Values grow with the square of the distance from the end: with 10 segments, i=0
			// gives drag and mass 1.5 and speedLimit 100, while i=8 gives 1.02 and 52.
			prevSection.rigidBody.drag = 0.005f * (i - Config.main.tailTotalSegments) * (i - Config.main.tailTotalSegments) + 1;
            prevSection.rigidBody.mass = 0.005f * (i - Config.main.tailTotalSegments) * (i - Config.main.tailTotalSegments) + 1;
            prevSection.speedLimit = 0.5f * (i - Config.main.tailTotalSegments) * (i - Config.main.tailTotalSegments) + 50;
			sectionPosition -= Config.main.tailSectionLength * ship.forward;
			distance = Config.main.tailSectionLength;

            // set sprites and orders
            SpriteRenderer sr = prevSection.GetComponentInChildren<SpriteRenderer>();
            // Alternates sprite 1 (even i) and sprite 0 (odd i); the sprite-1 links are drawn one
            // order higher so neighbours overlap. The last section uses sprite 2, so at least
            // three sprites are needed.
            sr.sprite = tailSectionSprites[(i+1) % 2];
            sr.sortingOrder = ((i + 1) % 2 == 0) ? sr.sortingOrder :
                sr.sortingOrder + 1;
			// The first child is the transform that UpdateChainRotation turns.
			prevSection.chainTransform = prevSection.transform.GetChild(0);
        }
        lastSection = CreateSection(lastTailSectionPrefab, prevSection, sectionPosition, distance);
        SpriteRenderer lsr = lastSection.GetComponentInChildren<SpriteRenderer>();
        lsr.sprite = tailSectionSprites[2];
        lsr.sortingOrder = lsr.sortingOrder + 1;
        lastSection.chainTransform = lastSection.transform.GetChild(0);

      

        // weapon and radars follow along with tail
		weapon.position = sectionPosition - ship.forward * weapon.volumeRadius;
		lastSection.ConnectWeapon(weapon, ship.forward);
        radar.position = sectionPosition - ship.forward * radar.radius;
        lastSection.ConnectRadar(radar, ship.forward);

		foreach (TailSection section in sections) {
			// Moved out from under the tail and ship, so the sections are not carried along by the
			// ship's transform.
			section.transform.parent = transform.parent;
		}

		// Two extra slots beyond the sections: the ship's tail anchor first and the weapon last.
		tailSectionPositions = new Vector3[sections.Count + 2];

        // update rotations
        RotateNow(sections[0].chainTransform, ship.forward);
    }

	private T CreateSection<T>(T prefab, TailSection previousSection, Vector3 sectionPosition, float distance) where T : TailSection {
		// Each section is spawned with the ship's rotation, and the previous section is linked to
		// its body at the given distance.
		T section = Instantiate(prefab, sectionPosition, ship.rotation);
		previousSection.ConnectWith(section.rigidBody, distance);

		sections.Add(section);
		return section;
	}

	public void ResetAppearance() {
        Vector3 sectionPosition = ship.position + VectorMath2D.RotateAroundOrigin(ship.tailAnchor, ship.orientation);
        // Lays every section out again as CreateTail did, from the anchor back to the last section.
        for (int i = 0; i < Config.main.tailTotalSegments; ++i) {
            sections[i].transform.position = sectionPosition;
            sections[i].transform.rotation = ship.rotation;
            sectionPosition -= Config.main.tailSectionLength * ship.forward;
        }

        // endPosition already reflects the last section as it was just placed.
        weapon.position = endPosition - ship.forward * weapon.volumeRadius;
        radar.position = endPosition - ship.forward * radar.radius;
	}

    private void OnEnable() {
        // Skips drawing if the tail is enabled before Connect has built any sections.
        if (sections.Count > 0) {
			DrawTail();
        }
    }

	private void Update() {
        DrawTail();
        UpdateChainRotation();
	}
	
    private void DrawTail() {
        // Layout for N sections: index 0 is the rotated anchor, 1 to N are the sections and N+1 is
        // the weapon.
        tailSectionPositions[0] = ship.position + VectorMath2D.RotateAroundOrigin(ship.tailAnchor, ship.orientation);
        for (int i = 0; i < sections.Count; i++) {
            tailSectionPositions[i + 1] = sections[i].transform.position;
        }
        tailSectionPositions[sections.Count + 1] = weapon.position;
        tailRenderer.positionCount = tailSectionPositions.Length;
        tailRenderer.SetPositions(tailSectionPositions);
    }

	public void MakeChildOf(Transform parent) {
		transform.parent = parent;
	}

	public void DetachWeapon() {
		lastSection.DetachWeapon();
	}

	public void AttachWeapon() {
		lastSection.AttachWeapon();
	}

    private void UpdateChainRotation() {       
        // The first chain faces the ship's forward; each later one faces away from the section
        // before it.
        RotateNow(sections[0].chainTransform, ship.forward);

        for (int i = 1; i < sections.Count; i++)
        {
            Vector2 previousPosition = sections[i - 1].transform.position;
            Vector2 position = sections[i].transform.position;
            Vector2 direction = position - previousPosition;
            RotateNow(sections[i].chainTransform, direction);
        }
        
        
    }
    
    private void RotateNow(Transform tr, Vector2 direction) {
        // A zero direction, such as from two coincident sections, leaves the previous rotation in
        // place.
        if (direction != Vector2.zero)
        {
            // Subtracting 90 turns the transform's up axis onto the direction: (0,1) gives 90 − 90
            // = 0°, so there is no rotation.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;
            tr.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }
}

}
