// Stand-in for the Unity engine: 2D physics queries (overlaps and raycasts, triggers included).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The result of a raycast; converts to false when nothing was hit.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    /// <summary>
    /// Queries see the shapes of the last step (gathered again after a collider was created or a
    /// body pushed) and skip colliders that are disabled or inactive now. A query that starts
    /// inside a collider hits it.
    /// </summary>
    public static partial class Physics2D
    {
        private static readonly List<Collider2D> found = new List<Collider2D>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Overlap(Query(point, radius, Vector2.zero), layerMask, 1);
            return found.Count > 0 ? found[0] : null;
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            Overlap(Query(point, radius, Vector2.zero), layerMask, results.Length);
            found.CopyTo(results);
            return found.Count;
        }

        /// <summary>The angle is ignored: the box is axis-aligned.</summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            Overlap(Query(point, 0, size), layerMask, 1);
            return found.Count > 0 ? found[0] : null;
        }

        /// <summary>The angle is ignored: the box is axis-aligned.</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            Overlap(Query(point, 0, size), layerMask, int.MaxValue);
            return found.ToArray();
        }

        /// <summary>
        /// The nearest hit along the ray within distance; a ray starting inside a collider hits it
        /// at distance 0 with the normal against the ray.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D hit = new RaycastHit2D();
            Vector2 d = direction.normalized;
            if (d == Vector2.zero)
            {
                return hit;
            }
            Refresh();
            Vector2 end = origin + d * Mathf.Min(distance, 1e7f);
            Vector2 min = new Vector2(Mathf.Min(origin.x, end.x), Mathf.Min(origin.y, end.y));
            Vector2 max = new Vector2(Mathf.Max(origin.x, end.x), Mathf.Max(origin.y, end.y));
            for (int i = 0; i < count; i++)
            {
                ref Shape2D s = ref shapes[i];
                if (s.min.x > max.x || s.max.x < min.x || s.min.y > max.y || s.max.y < min.y)
                {
                    continue;
                }
                float t = RayDistance(ref s, origin, d, out Vector2 normal);
                if (t >= 0 && t <= distance && (hit.collider == null || t < hit.distance) && Usable(s.collider, layerMask))
                {
                    hit.collider = s.collider;
                    hit.distance = t;
                    hit.point = origin + d * t;
                    hit.normal = normal;
                }
            }
            return hit;
        }

        private static Shape2D Query(Vector2 point, float radius, Vector2 size)
        {
            Vector2 extents = radius > 0 ? new Vector2(radius, radius) : size / 2;
            return new Shape2D { circle = radius > 0, center = point, radius = radius, min = point - extents, max = point + extents };
        }

        private static void Overlap(Shape2D query, int layerMask, int limit)
        {
            Refresh();
            found.Clear();
            for (int i = 0; i < count && found.Count < limit; i++)
            {
                ref Shape2D s = ref shapes[i];
                if (s.min.x < query.max.x && s.max.x > query.min.x && s.min.y < query.max.y && s.max.y > query.min.y
                    && Separation(ref query, ref s, out _) < 0 && Usable(s.collider, layerMask))
                {
                    found.Add(s.collider);
                }
            }
        }

        private static void Refresh()
        {
            if (changed)
            {
                Gather();
                changed = false;
            }
        }

        private static bool Usable(Collider2D collider, int layerMask)
        {
            return collider != null && (layerMask & (1 << collider.gameObject.layer)) != 0
                && collider.enabled && collider.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Distance along a unit ray to the shape (0 from inside), or -1 when it misses.
        /// </summary>
        private static float RayDistance(ref Shape2D s, Vector2 origin, Vector2 d, out Vector2 normal)
        {
            normal = -d;
            if (s.circle)
            {
                Vector2 m = origin - s.center;
                float b = Vector2.Dot(m, d);
                float c = m.sqrMagnitude - s.radius * s.radius;
                if (c <= 0)
                {
                    return 0;
                }
                float discriminant = b * b - c;
                if (b > 0 || discriminant < 0)
                {
                    return -1;
                }
                float t = -b - Mathf.Sqrt(discriminant);
                normal = (m + d * t) / s.radius;
                return t;
            }
            float near = 0, far = float.PositiveInfinity;
            return Slab(origin.x, d.x, s.min.x, s.max.x, Vector2.right, ref near, ref far, ref normal)
                && Slab(origin.y, d.y, s.min.y, s.max.y, Vector2.up, ref near, ref far, ref normal) ? near : -1;
        }

        /// <summary>
        /// Narrows the ray's span [near, far] to one axis's slab [lo, hi]; false when it leaves it
        /// empty.
        /// </summary>
        private static bool Slab(float origin, float d, float lo, float hi, Vector2 axis, ref float near, ref float far, ref Vector2 normal)
        {
            if (d == 0)
            {
                return origin >= lo && origin <= hi;
            }
            float t1 = (lo - origin) / d, t2 = (hi - origin) / d;
            if (t1 > t2)
            {
                (t1, t2) = (t2, t1);
            }
            if (t1 > near)
            {
                near = t1;
                normal = d > 0 ? -axis : axis;
            }
            far = Mathf.Min(far, t2);
            return near <= far;
        }
    }
}
