/*
 * Acts as one physics link of a ship's tail. It caps its own speed on every physics step. It can
 * be tied to another section's rigidbody with a fixed-distance joint or a hinge limited to a
 * narrow bend.
 */
using UnityEngine;

namespace Game.Ships
{
	public class TailSection : MonoBehaviour
	{
		public Rigidbody2D rigidBody { get; private set; }
		public float speedLimit { get; set; }
		public Transform chainTransform { get; set; }

		#region Unity methods

		protected virtual void Awake()
		{
			rigidBody = GetComponent<Rigidbody2D>();
			speedLimit = 1000f;
		}

		private void FixedUpdate()
		{
			// ClampMagnitude keeps the direction and only shortens the vector. With the default
			// limit of 1000, a velocity of length 1200 is scaled down to length 1000.
			rigidBody.velocity = Vector2.ClampMagnitude(rigidBody.velocity, speedLimit);
		}

		#endregion

		public virtual void ConnectWith(Rigidbody2D section, float distance)
		{
			DistanceJoint2D joint = gameObject.AddComponent<DistanceJoint2D>();
			joint.connectedBody = section;
			joint.distance = distance;
			joint.autoConfigureDistance = false;
			joint.anchor = Vector2.zero;
			joint.connectedAnchor = Vector2.zero;
		}

		public virtual void ConnectWithHinge(Rigidbody2D section)
		{
			HingeJoint2D joint = gameObject.AddComponent<HingeJoint2D>();
			joint.connectedBody = section;
			joint.useLimits = true;
			// The limits 160 to 200 let the hinge bend only 20 degrees to either side of 180.
			joint.limits = new JointAngleLimits2D { min = 160, max = 200 };
			joint.autoConfigureConnectedAnchor = true;
		}
	}
}
