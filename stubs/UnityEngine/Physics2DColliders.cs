// Stand-in for the Unity engine: 2D physics colliders (circles, boxes as axis-aligned) and contacts.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A collider's world shape: a circle or an axis-aligned box, with its bounding box.
    /// </summary>
    internal struct Shape2D
    {
        public Collider2D collider;
        public Rigidbody2D body;
        public int layer;
        public bool enabled, trigger, circle;
        public Vector2 center, min, max;
        public float radius;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        protected Collider2D()
        {
            Physics2D.changed = true;
        }

        /// <summary>The Rigidbody2D on this object or its nearest ancestor.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>World bounding box from the current transform.</summary>
        public Bounds bounds
        {
            get
            {
                Shape2D s = new Shape2D();
                GetShape(ref s);
                return new Bounds(new Vector3(s.center.x, s.center.y, transform.position.z), s.max - s.min);
            }
        }

        /// <summary>Fills circle, center, radius, min and max from the current transform.</summary>
        internal abstract void GetShape(ref Shape2D s);
    }

    /// <summary>
    /// World centre = TransformPoint(offset); world radius = radius times the larger scale.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void GetShape(ref Shape2D s)
        {
            Vector3 scale = transform.lossyScale;
            s.circle = true;
            s.center = transform.TransformPoint(offset);
            s.radius = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            s.min = s.center - new Vector2(s.radius, s.radius);
            s.max = s.center + new Vector2(s.radius, s.radius);
        }
    }

    /// <summary>
    /// Its world shape is the axis-aligned box around the scaled, rotated box (exact for
    /// multiples of 90 degrees).
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void GetShape(ref Shape2D s)
        {
            Vector2 center = transform.TransformPoint(offset);
            Vector2 x = (Vector2)transform.TransformPoint(offset + new Vector2(size.x / 2, 0)) - center;
            Vector2 y = (Vector2)transform.TransformPoint(offset + new Vector2(0, size.y / 2)) - center;
            Vector2 extents = new Vector2(Mathf.Abs(x.x) + Mathf.Abs(y.x), Mathf.Abs(x.y) + Mathf.Abs(y.y));
            s.circle = false;
            s.center = center;
            s.min = center - extents;
            s.max = center + extents;
        }
    }

    /// <summary>
    /// What OnCollisionEnter2D receives: collider is the other one, otherCollider the receiver's.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        /// <summary>The other collider's attached body.</summary>
        public Rigidbody2D rigidbody { get; internal set; }

        /// <summary>As in Unity: the other body's object, else the other collider's.</summary>
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
    }
}
