// Stand-in for the Unity engine: 2D physics step (integration, hinge pins, contacts and messages).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// The 2D physics world, plainly: no gravity; free bodies integrate forces and drag; enabled
    /// hinges pin their connected body; overlapping colliders send OnTriggerEnter2D/Stay2D or
    /// OnCollisionEnter2D; a free body touching a static collider is pushed out of it.
    /// </summary>
    public static partial class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>Solid contacts last while the shapes are closer than this.</summary>
        private const float Skin = 0.01f;

        /// <summary>Set when a collider is created or a body pushed: queries gather again.</summary>
        internal static bool changed = true;

        private static readonly int[] ignoredLayers = new int[32];
        private static Shape2D[] shapes = new Shape2D[256];
        private static float[] keys = new float[256];
        private static int count;
        private static int steps;
        private static HashSet<Pair> touching = new HashSet<Pair>();
        private static HashSet<Pair> touchingNow = new HashSet<Pair>();
        private static readonly List<(Pair pair, string name)> messages = new List<(Pair, string)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                ignoredLayers[layer1] |= 1 << layer2;
                ignoredLayers[layer2] |= 1 << layer1;
            }
            else
            {
                ignoredLayers[layer1] &= ~(1 << layer2);
                ignoredLayers[layer2] &= ~(1 << layer1);
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return (ignoredLayers[layer1] & (1 << layer2)) != 0;
        }

        /// <summary>
        /// One step: integrate free bodies, pin hinges, find contacts (sort and sweep on x), push
        /// free bodies out of static colliders, set carried bodies' velocities, then send the
        /// messages.
        /// </summary>
        public static bool Simulate(float step)
        {
            steps++;
            Rigidbody2D[] bodies = Object.FindObjectsOfType<Rigidbody2D>();
            HingeJoint2D[] hinges = Object.FindObjectsOfType<HingeJoint2D>();
            foreach (HingeJoint2D hinge in hinges)
            {
                if (hinge.acting)
                {
                    hinge.AutoConfigure();
                }
            }
            foreach (Rigidbody2D body in bodies)
            {
                body.Integrate(step);
            }
            foreach (HingeJoint2D hinge in hinges)
            {
                if (hinge.acting)
                {
                    hinge.Pin();
                }
            }

            Gather();
            Array.Sort(keys, shapes, 0, count);
            bool pushed = FindContacts();
            changed = pushed;
            foreach (Rigidbody2D body in bodies)
            {
                body.Observe(step, steps);
            }
            SendMessages();
            return true;
        }

        /// <summary>
        /// Takes the world shapes of the colliders on active objects (disabled ones too, for the
        /// queries), keyed by their left edge.
        /// </summary>
        private static void Gather()
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            if (colliders.Length > shapes.Length)
            {
                shapes = new Shape2D[colliders.Length * 2];
                keys = new float[colliders.Length * 2];
            }
            count = 0;
            foreach (Collider2D collider in colliders)
            {
                if (!collider.gameObject.activeInHierarchy)
                {
                    continue;
                }
                ref Shape2D s = ref shapes[count];
                collider.GetShape(ref s);
                s.collider = collider;
                s.body = collider.attachedRigidbody;
                s.layer = collider.gameObject.layer;
                s.enabled = collider.enabled;
                s.trigger = collider.isTrigger;
                keys[count] = s.min.x;
                count++;
            }
        }

        /// <summary>
        /// Pairs of enabled colliders on different bodies (at least one) whose layers meet. A
        /// trigger pair is in contact while they overlap; a solid pair, with a dynamic body, while
        /// closer than Skin. Returns whether a body was pushed out.
        /// </summary>
        private static bool FindContacts()
        {
            bool pushed = false;
            messages.Clear();
            touchingNow.Clear();
            for (int i = 0; i < count; i++)
            {
                ref Shape2D a = ref shapes[i];
                if (!a.enabled)
                {
                    continue;
                }
                for (int j = i + 1; j < count && shapes[j].min.x <= a.max.x + Skin; j++)
                {
                    ref Shape2D b = ref shapes[j];
                    if (!b.enabled || (object)a.body == b.body || (ignoredLayers[a.layer] & (1 << b.layer)) != 0
                        || b.min.y > a.max.y + Skin || a.min.y > b.max.y + Skin)
                    {
                        continue;
                    }
                    bool trigger = a.trigger || b.trigger;
                    if (!trigger && !Dynamic(a.body) && !Dynamic(b.body))
                    {
                        continue;
                    }
                    float separation = Separation(ref a, ref b, out Vector2 normal);
                    if (separation >= (trigger ? 0 : Skin))
                    {
                        continue;
                    }
                    Pair pair = new Pair(a, b, trigger);
                    touchingNow.Add(pair);
                    bool lasting = touching.Contains(pair);
                    if (trigger)
                    {
                        messages.Add((pair, lasting ? "OnTriggerStay2D" : "OnTriggerEnter2D"));
                    }
                    else if (!lasting)
                    {
                        messages.Add((pair, "OnCollisionEnter2D"));
                    }
                    if (!trigger && separation < 0)
                    {
                        pushed |= PushOut(b.body, a.body, normal * -separation) | PushOut(a.body, b.body, normal * separation);
                    }
                }
            }
            HashSet<Pair> swap = touching;
            touching = touchingNow;
            touchingNow = swap;
            return pushed;
        }

        private static bool Dynamic(Rigidbody2D body)
        {
            return body != null && !body.isKinematic;
        }

        /// <summary>
        /// Moves a free body off a static collider (no body) and takes away its velocity into the
        /// surface.
        /// </summary>
        private static bool PushOut(Rigidbody2D body, Rigidbody2D other, Vector2 move)
        {
            if ((object)other != null || (object)body == null || !body.free)
            {
                return false;
            }
            body.position += move;
            Vector2 normal = move.normalized;
            float into = Vector2.Dot(body.velocity, normal);
            if (into < 0)
            {
                body.velocity -= normal * into;
            }
            return true;
        }

        /// <summary>
        /// Enter messages for new contacts and Stay for lasting trigger contacts, to each
        /// collider's object and to its body's object when that is another one.
        /// </summary>
        private static void SendMessages()
        {
            foreach ((Pair pair, string name) in messages)
            {
                if (pair.trigger)
                {
                    Send(pair.a, pair.bodyA, name, pair.b);
                    Send(pair.b, pair.bodyB, name, pair.a);
                }
                else
                {
                    Send(pair.a, pair.bodyA, name, new Collision2D { collider = pair.b, otherCollider = pair.a, rigidbody = pair.bodyB });
                    Send(pair.b, pair.bodyB, name, new Collision2D { collider = pair.a, otherCollider = pair.b, rigidbody = pair.bodyA });
                }
            }
        }

        private static void Send(Collider2D collider, Rigidbody2D body, string message, object argument)
        {
            if (collider == null || !collider.gameObject.activeInHierarchy)
            {
                return;
            }
            collider.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != collider.gameObject && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// Signed distance between two shapes (negative when they overlap) and the contact normal,
        /// pointing from a to b.
        /// </summary>
        private static float Separation(ref Shape2D a, ref Shape2D b, out Vector2 normal)
        {
            if (a.circle && b.circle)
            {
                Vector2 d = b.center - a.center;
                float length = d.magnitude;
                normal = length > 0 ? d / length : Vector2.up;
                return length - a.radius - b.radius;
            }
            if (a.circle)
            {
                float s = Separation(ref b, ref a, out normal);
                normal = -normal;
                return s;
            }
            if (b.circle)
            {
                Vector2 c = b.center;
                Vector2 d = c - new Vector2(Mathf.Clamp(c.x, a.min.x, a.max.x), Mathf.Clamp(c.y, a.min.y, a.max.y));
                if (d != Vector2.zero)
                {
                    float length = d.magnitude;
                    normal = d / length;
                    return length - b.radius;
                }
                float depth = c.x - a.min.x;
                normal = Vector2.left;
                Nearer(a.max.x - c.x, Vector2.right, ref depth, ref normal);
                Nearer(c.y - a.min.y, Vector2.down, ref depth, ref normal);
                Nearer(a.max.y - c.y, Vector2.up, ref depth, ref normal);
                return -depth - b.radius;
            }
            float x = Mathf.Min(a.max.x, b.max.x) - Mathf.Max(a.min.x, b.min.x);
            float y = Mathf.Min(a.max.y, b.max.y) - Mathf.Max(a.min.y, b.min.y);
            if (x < y)
            {
                normal = b.center.x >= a.center.x ? Vector2.right : Vector2.left;
                return -x;
            }
            normal = b.center.y >= a.center.y ? Vector2.up : Vector2.down;
            return -y;
        }

        private static void Nearer(float depth, Vector2 normal, ref float bestDepth, ref Vector2 bestNormal)
        {
            if (depth < bestDepth)
            {
                bestDepth = depth;
                bestNormal = normal;
            }
        }

        /// <summary>
        /// Two colliders in contact, either way round, with the bodies they had when found.
        /// </summary>
        private readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D a, b;
            public readonly Rigidbody2D bodyA, bodyB;
            public readonly bool trigger;

            public Pair(in Shape2D a, in Shape2D b, bool trigger)
            {
                this.a = a.collider;
                this.b = b.collider;
                bodyA = a.body;
                bodyB = b.body;
                this.trigger = trigger;
            }

            public bool Equals(Pair other)
            {
                return ((object)a == other.a && (object)b == other.b) || ((object)a == other.b && (object)b == other.a);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
            }
        }
    }
}
