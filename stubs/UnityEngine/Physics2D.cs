// Stand-in for UnityEngine.Physics2D's ray queries (RaycastHit2D), PhysicsMaterial2D, Collision2D and
// ContactPoint2D, and the 3D RaycastHit the scripts declare. No simulation: a ray hits the enabled
// Collider2Ds of active objects whose world shape holds the point where the ray crosses the collider's
// z plane; contacts are never generated (the host builds a Collision2D and calls OnCollisionEnter2D).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        const int IgnoreRaycastLayer = 2;

        public static bool queriesHitTriggers { get; set; } = true;

        public static RaycastHit2D GetRayIntersection(Ray ray)
        {
            RaycastHit2D[] all = GetRayIntersectionAll(ray);
            return all.Length > 0 ? all[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray)
        {
            var hits = new List<RaycastHit2D>();
            foreach (GameObject go in PlayerLoop.AllObjects())
            {
                if (!go.activeInHierarchy || go.layer == IgnoreRaycastLayer) continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (!c.enabled || (c.isTrigger && !queriesHitTriggers)) continue;
                    float z = c.transform.position.z;
                    if (ray.direction.z == 0f) continue;
                    float t = (z - ray.origin.z) / ray.direction.z;
                    if (t < 0f) continue;
                    Vector3 p = ray.GetPoint(t);
                    if (c.OverlapPoint(new Vector2(p.x, p.y))) hits.Add(new RaycastHit2D(c, t));
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public struct RaycastHit2D
    {
        internal readonly float distance;
        readonly Collider2D hitCollider;

        internal RaycastHit2D(Collider2D collider, float distance)
        {
            hitCollider = collider;
            this.distance = distance;
        }

        public Collider2D collider { get { return hitCollider; } }
        public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
    }

    public struct RaycastHit { }

    public class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;
        public float bounciness { get; set; }
    }

    /// <summary>A contact between two bodies, built by the host (or a test) that plays the physics.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; set; }
        public Vector2 relativeVelocity { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
    }

    public struct ContactPoint2D { }
}
