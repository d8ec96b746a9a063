// Stand-in for the Unity engine: 2D physics joints (a hinge acts as a pin, the rest hold settings).
using System;

namespace UnityEngine
{
    public struct JointAngleLimits2D
    {
        public float min;
        public float max;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class AnchoredJoint2D : Joint2D
    {
        /// <summary>In the owner's local space.</summary>
        public Vector2 anchor;
        /// <summary>In the connected body's local space.</summary>
        public Vector2 connectedAnchor;
        /// <summary>
        /// When on, the connected anchor is measured from the current positions the first time the
        /// joint acts with a new connected body.
        /// </summary>
        public bool autoConfigureConnectedAnchor = true;

        [NonSerialized] private Rigidbody2D configuredBody;

        internal void AutoConfigure()
        {
            if (autoConfigureConnectedAnchor && (object)configuredBody != connectedBody)
            {
                configuredBody = connectedBody;
                connectedAnchor = connectedBody.transform.InverseTransformPoint(transform.TransformPoint(anchor));
            }
        }
    }

    /// <summary>
    /// Holds its settings only.
    /// </summary>
    public class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance = 1;
        public bool autoConfigureDistance = true;
    }

    /// <summary>
    /// Acts as a pin after each step: the connected body is moved (not turned) so that its
    /// connected anchor lies on the owner's anchor. Limits are held only.
    /// </summary>
    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useLimits;
        public JointAngleLimits2D limits;

        internal bool acting => enabled && connectedBody != null && gameObject.activeInHierarchy;

        internal void Pin()
        {
            Transform other = connectedBody.transform;
            Vector2 offset = other.TransformPoint(connectedAnchor) - other.position;
            connectedBody.position = (Vector2)transform.TransformPoint(anchor) - offset;
        }
    }
}
