// Stand-in for UnityEngine.Collider2D and PolygonCollider2D: no simulation; the shape (paths through the
// transform) gives the world bounds and the point tests that Physics2D's ray queries use.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        // The shape's outlines in world space (x, y), one array per closed path.
        internal virtual List<Vector2[]> WorldPaths() { return new List<Vector2[]>(); }

        public Bounds bounds
        {
            get
            {
                List<Vector2[]> paths = WorldPaths();
                float z = transform.position.z;
                var b = new Bounds(new Vector3(transform.position.x, transform.position.y, z), Vector3.zero);
                bool first = true;
                foreach (Vector2[] path in paths)
                    foreach (Vector2 p in path)
                    {
                        var v = new Vector3(p.x, p.y, z);
                        if (first) { b = new Bounds(v, Vector3.zero); first = false; }
                        else b.Encapsulate(v);
                    }
                return b;
            }
        }

        /// <summary>
        /// Only the shape is tested: enabled and the active state are not checked, whereas in Unity
        /// a disabled collider is outside the physics world and gives false.
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            // Even-odd rule over every edge of every path, so a path inside another is a hole.
            bool inside = false;
            foreach (Vector2[] path in WorldPaths())
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = path[i], b = path[j];
                    if ((a.y > point.y) != (b.y > point.y) &&
                        point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                        inside = !inside;
                }
            return inside;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[][] paths = new Vector2[0][];

        public int pathCount
        {
            get { return paths.Length; }
            set
            {
                var next = new Vector2[System.Math.Max(0, value)][];
                for (int i = 0; i < next.Length; i++) next[i] = i < paths.Length ? paths[i] : new Vector2[0];
                paths = next;
            }
        }
        public Vector2[] points
        {
            get { return paths.Length == 0 ? new Vector2[0] : (Vector2[])paths[0].Clone(); }
            set { paths = new[] { (Vector2[])value.Clone() }; }
        }
        public void SetPath(int index, Vector2[] points)
        {
            if (index >= paths.Length) pathCount = index + 1;
            paths[index] = (Vector2[])points.Clone();
        }

        internal override List<Vector2[]> WorldPaths()
        {
            var list = new List<Vector2[]>();
            foreach (Vector2[] path in paths)
            {
                var w = new Vector2[path.Length];
                for (int i = 0; i < path.Length; i++) w[i] = transform.TransformPoint(path[i]);
                list.Add(w);
            }
            return list;
        }
    }
}
