/*
 * Tail section on the ship itself whose hinge joint is also bound to the next section's body,
 * pinning the tail's first link to the ship.
 */
using UnityEngine;
using Core;

namespace Game.Ships {
[RequireComponent (typeof (HingeJoint2D))]
public class ShipTailSection : TailSection {
    protected HingeJoint2D hingejoint;
    
	protected override void Awake() {
		base.Awake();
		hingejoint = GetComponent<HingeJoint2D>();
    }

	public override void ConnectWith(Rigidbody2D section, float distance) {
		base.ConnectWith(section, distance);
        hingejoint.connectedBody = section;
	}
}

}
