/*
 * Lets a ship take back its detached weapon when this trigger touches that ship's own body or one
 * of its own tail sections. Awake disables the collider, and only ConnectTo turns it on again,
 * after the ship and its two tags are set.
 */
using Game.Ships;
using Game.Ships.NPC;
using Game.Ships.User;
using UnityEngine;

public class AttachWeapon : MonoBehaviour
{
	private CircleCollider2D attachWeaponCollider;
	private string TAG_SHIP;
	private string TAG_TAIL;

	private Ship ship;
	private Ship otherShip;

	public void ConnectTo(Ship ship)
	{
		this.ship = ship;
		InitTags();

		attachWeaponCollider.enabled = true;
	}

	private void InitTags()
	{
		TAG_SHIP = ship.tag;
		TAG_TAIL = ship.tail.tagTailSection;
	}

	private void Awake()
	{
		attachWeaponCollider = GetComponent<CircleCollider2D>();
		attachWeaponCollider.enabled = false;
	}

	private void OnTriggerEnter2D(Collider2D collider2D)
	{
		if (ship.weaponDetached)
		{
			if (collider2D.tag == TAG_SHIP)
			{
				if (ship.gameObject == collider2D.gameObject)
				{
					ship.CheckAndTryAttachWeapon();
				}
			}
			else if (collider2D.tag == TAG_TAIL)
			{
				// The tail section's owner is looked up first as a UserShip and then as an
				// NPCShip. Only the case where that owner is this weapon's own ship starts
				// reattachment.
				otherShip = collider2D.GetComponentInParent<UserShip>();
				if (otherShip == null)
				{
					otherShip = collider2D.GetComponentInParent<NPCShip>();
				}

				if (otherShip != null)
				{
					if (ship.gameObject == otherShip.gameObject)
					{
						ship.CheckAndTryAttachWeapon();
					}
				}
			}
		}
	}
}
