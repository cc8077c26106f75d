// Stand-in for UnityEngine's renderers, meshes, materials and shaders, TextMesh, Light, Gizmos and
// LayerMask: nothing is drawn; each keeps the state it is given. Renderer.material hands out this
// renderer's own copy of its material; meshes hand out copies of their arrays; bounds come from the
// vertices or line points through the transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        // Any name gives a shader of that name: the shaders themselves are not rebuilt.
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        [NonSerialized] internal Renderer instanceOf;
        [NonSerialized] readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            values = new Dictionary<string, float>(source.values);
        }

        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetInt(string name, int value) { values[name] = value; }
    }

    // Nothing draws; renderers keep their state. A renderer starts without a material, as one added by
    // AddComponent does.
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        // The first read makes a copy of the shared material that only this renderer uses.
        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (m == null || m.instanceOf == this) return m;
                m = new Material(m) { name = m.name + " (Instance)", instanceOf = this };
                sharedMaterial = m;
                return m;
            }
            set
            {
                sharedMaterial = value;
                if (value != null) value.instanceOf = this;
            }
        }

        // World-space box around what the renderer draws.
        public Bounds bounds { get { return WorldBounds(); } }
        internal virtual Bounds WorldBounds() { throw new NotImplementedException(); }

        internal Bounds Around(IEnumerable<Vector3> worldPoints)
        {
            bool first = true;
            var b = new Bounds(transform.position, Vector3.zero);
            foreach (Vector3 p in worldPoints)
            {
                if (first) { b = new Bounds(p, Vector3.zero); first = false; }
                else b.Encapsulate(p);
            }
            return b;
        }
        internal IEnumerable<Vector3> Corners(Bounds local)
        {
            Vector3 min = local.min, max = local.max;
            for (int i = 0; i < 8; i++)
                yield return transform.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
        }
    }

    public class MeshRenderer : Renderer
    {
        // The MeshFilter's mesh through the transform; a renderer with no mesh sits at its position.
        internal override Bounds WorldBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            Mesh mesh = filter != null ? filter.meshData : null;
            if (mesh == null || mesh.vertexList.Length == 0) return Around(new Vector3[0]);
            return Around(Corners(mesh.bounds));
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int numCapVertices { get; set; }

        // Growing keeps the points there are; new ones are at the origin.
        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, Math.Max(0, value)); }
        }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            points[index] = position;
        }

        internal override Bounds WorldBounds()
        {
            var world = new List<Vector3>();
            foreach (Vector3 p in points) world.Add(useWorldSpace ? p : transform.TransformPoint(p));
            return Around(world);
        }
    }

    public class MeshFilter : Component
    {
        [NonSerialized] internal Mesh meshData;
        // Reading the mesh of an empty filter gives it a new empty mesh.
        public Mesh mesh
        {
            get { return meshData ?? (meshData = new Mesh()); }
            set { meshData = value; }
        }
    }

    // Only a mesh's bind poses hold these; nothing reads them.
    public struct Matrix4x4 { }

    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
        public float weight0, weight1, weight2, weight3;
    }

    // The getters hand out copies of the arrays, as Unity does; set them back to change the mesh.
    public class Mesh : Object
    {
        [NonSerialized] internal Vector3[] vertexList = new Vector3[0];
        [NonSerialized] int[] triangleList = new int[0];
        [NonSerialized] Vector2[] uvList = new Vector2[0];
        [NonSerialized] BoneWeight[] weights = new BoneWeight[0];
        [NonSerialized] Matrix4x4[] poses = new Matrix4x4[0];

        public Vector3[] vertices { get { return (Vector3[])vertexList.Clone(); } set { vertexList = (Vector3[])value.Clone(); } }
        public int[] triangles { get { return (int[])triangleList.Clone(); } set { triangleList = (int[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvList.Clone(); } set { uvList = (Vector2[])value.Clone(); } }
        public BoneWeight[] boneWeights { get { return (BoneWeight[])weights.Clone(); } set { weights = (BoneWeight[])value.Clone(); } }
        public Matrix4x4[] bindposes { get { return (Matrix4x4[])poses.Clone(); } set { poses = (Matrix4x4[])value.Clone(); } }

        // Local box around the vertices.
        public Bounds bounds
        {
            get
            {
                if (vertexList.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                var b = new Bounds(vertexList[0], Vector3.zero);
                foreach (Vector3 v in vertexList) b.Encapsulate(v);
                return b;
            }
        }

        // Normals only serve lighting, which is not rebuilt.
        public void RecalculateNormals() { }
    }

    public enum TextAlignment { Left, Center, Right }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public TextAlignment alignment { get; set; }
    }

    public class Light : Behaviour { }

    // Editor drawing: nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    // Unity's built-in layers, then the project's own from 8 on (the names the scripts ask for).
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "player", 8 }, { "vehicle", 9 }, { "player only", 10 }, { "objects only", 11 }
        };

        // -1 for a name that is not a layer.
        public static int NameToLayer(string layerName)
        {
            return layerName != null && layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }
}
