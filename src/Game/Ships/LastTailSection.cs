/*
 * Last tail section of a ship, holding the hinge joints that link the tail to the weapon and to
 * the radar. The weapon link can be switched off and on again; the radar link has no such switch.
 */
using UnityEngine;

namespace Game.Ships {
    [RequireComponent(typeof(HingeJoint2D))]
    public class LastTailSection : TailSection
    {
        private HingeJoint2D[] hingejoints;

        protected override void Awake()
        {
            base.Awake();

            // Index 0 is used for the weapon and index 1 for the radar, so the object needs at
            // least two HingeJoint2D components in that order. The Connect methods work only after
            // Awake.
            hingejoints = GetComponents<HingeJoint2D>();
        }

        public void ConnectWeapon(Weapon weapon, 
                                  Vector3 connectionAnchorDirection)
        {
            hingejoints[0].connectedBody = weapon.rigidBody;
            // The connected anchor is in the weapon body's space: the given direction scaled to
            // the weapon's rim.
            hingejoints[0].connectedAnchor = connectionAnchorDirection * weapon.radius;
            hingejoints[0].useLimits = false;
        }

        public void ConnectRadar(Radar radar, 
                                 Vector3 connectionAnchorDirection)
        {
            hingejoints[1].connectedBody = radar.rigidBody;
            hingejoints[1].connectedAnchor = connectionAnchorDirection * radar.radius;
            hingejoints[1].useLimits = false;
        }

        public void AttachWeapon()
        {
            hingejoints[0].enabled = true;
        }

        public void DetachWeapon()
        {
            hingejoints[0].enabled = false;
        }
    }
}
