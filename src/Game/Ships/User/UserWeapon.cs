/*
 * Shows an off-screen marker for the player's weapon. After each frame it checks whether the
 * weapon overlaps the camera viewport. If not, the marker is placed where the line from the weapon
 * to its ship meets the viewport collider, and it is turned to point from the ship toward the
 * weapon.
 */
using UnityEngine;

namespace Game.Ships.User
{
	public class UserWeapon : Weapon
	{
		[Tooltip("The weapon marker prefab to instantiate the real weapon marker.")]
		public WeaponMarker markerPrefab;

		[Tooltip("The layer mask of the camera viewport to indicate when the weapon is out of the screen and the marker should be shown.")]
		public LayerMask cameraViewportLayer;

		private WeaponMarker marker;

		#region Unity methods

		private void Start()
		{
			marker = Instantiate(markerPrefab);
			marker.Colorize(GetComponentInChildren<SpriteRenderer>().color);
			marker.gameObject.SetActive(false);
			// The marker gets the weapon's parent, so it lives beside the weapon rather than under
			// it.
			marker.transform.parent = transform.parent;
		}

		private void LateUpdate()
		{
			Collider2D collider2d = Physics2D.OverlapCircle(position, volumeRadius, cameraViewportLayer);
			if (collider2d != null)
			{
				marker.gameObject.SetActive(false);
			}
			else
			{
				marker.gameObject.SetActive(true);

				Vector3 offsetToShip = ship.position - position;
				// The ray starts at the weapon and travels toward the ship for exactly the
				// distance between them, so the hit lands on the viewport edge between the two.
				RaycastHit2D raycastHit2D = Physics2D.Raycast(position, offsetToShip.normalized, offsetToShip.magnitude, cameraViewportLayer);

				marker.transform.position = raycastHit2D.point;
				// The vector is flipped so the marker's angle points from the ship out toward the
				// weapon.
				offsetToShip = -offsetToShip;
				marker.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(offsetToShip.y, offsetToShip.x) * Mathf.Rad2Deg);
			}
		}

		#endregion
	}
}
