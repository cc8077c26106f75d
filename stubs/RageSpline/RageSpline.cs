// Stand-in for RageSpline (third-party spline shape component): the points and control handles of a
// cubic Bezier spline in the object's local ("point") space, fill and outline settings kept as state,
// the game's own fields on the component, and the physics shape: RefreshMesh/RefreshMeshInEditor
// regenerate the PolygonCollider2D path and the mesh's vertices from the curve (no triangles are built).
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class RageSpline : MonoBehaviour
{
    public enum Fill { None, Solid }
    // Free is the open outline (first point to last); None draws none.
    public enum Outline { None, Free }
    // Polygon: the closed curve is the collider; Line: the open curve thickened by OutlineWidth.
    public enum Physics { None, Polygon, Line }
    public enum Corner { Beak }

    [Serializable]
    public class Spline
    {
        public RageSplinePoint[] points = new RageSplinePoint[0];
    }

    // A position sampled on the curve, in point space.
    public class RageVertex
    {
        public Vector3 position;
    }

    // A new spline holds two natural points at the origin: the scripts set points 0 and 1 without adding them.
    public Spline spline = new Spline { points = new[] { new RageSplinePoint { natural = true }, new RageSplinePoint { natural = true } } };

    public Fill fill;
    public Outline outline;
    public Physics physics;
    public Corner corners;
    public Color fillColor1;
    public Color outlineColor1;
    public float OutlineWidth;
    // Samples per segment of the curve (physics path and splits); below 1 counts as 1.
    public int VertexDensity = 1;
    public float antiAliasingWidth;
    public bool LockPhysicsToAppearence;
    bool physicsIsTrigger;

    // The game's own fields on the component (shape, light, text and switch settings).
    public int id;
    public int group;
    public int layer;
    public int locked;
    public int mass;
    public int friction;
    public int bounce;
    public int coll;
    public int rot;
    public int shadow;
    public int light;
    public int tg;
    public bool reload;
    public int width;
    public int height;
    public int tip;
    public float intensity;
    public int text_alignment;
    public int text_size;
    public int o1;
    public int o2;
    public List<RageSpline> SwSpine = new List<RageSpline>();
    public int tr_invert;
    public int tr_activate;
    public int tr_mass;
    public int tr_rot;
    public int tr_movex;
    public int tr_movey;
    public int tr_del;
    public int tr_hide;
    public int tr_relative;
    public Vector3 tr_cam_pos;
    public int tr_follow;
    public int tr_gaz;
    // -1 means "none": Draw_my.Save stores a mission, checkpoint or weather trigger only when set.
    public int mission_n = -1;
    public int checkpoint = -1;
    public float tr_time = -1f;
    public int tr_speed_time;
    public int tr_rain;
    public int tr_lightning;
    public int tr_intensity;

    // A shape is drawn with a material from the start (the scripts copy the renderer's material).
    void Awake()
    {
        MeshRenderer r = GetComponent<MeshRenderer>();
        if (r.sharedMaterial == null) r.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
    }

    // The renderer of the shape (the MeshRenderer the component requires).
    public bool Visible
    {
        get { MeshRenderer r = GetComponent<MeshRenderer>(); return r != null && r.enabled; }
        set { MeshRenderer r = GetComponent<MeshRenderer>(); if (r != null) r.enabled = value; }
    }

    // Kept for colliders made later, and applied at once to the collider already there.
    public bool PhysicsIsTrigger
    {
        get { return physicsIsTrigger; }
        set
        {
            physicsIsTrigger = value;
            PolygonCollider2D col = GetComponent<PolygonCollider2D>();
            if (col != null) col.isTrigger = value;
        }
    }

    public void SetFill(Fill value) { fill = value; }
    public void SetOutline(Outline value) { outline = value; }
    public void SetOutlineWidth(float value) { OutlineWidth = value; }
    public void SetFillColor1(Color value) { fillColor1 = value; }
    public Color GetFillColor1() { return fillColor1; }
    public void SetOutlineColor1(Color value) { outlineColor1 = value; }
    public Color GetOutlineColor1() { return outlineColor1; }

    public void SetPhysics(Physics value)
    {
        physics = value;
        RefreshPhysics();
    }

    // ---- points (point space: the object's local space; controls are offsets from their point) ----

    RageSplinePoint[] Points { get { return spline.points; } }

    public int GetPointCount() { return Points.Length; }

    public void SetPoint(int index, Vector3 position) { Points[index].point = position; }
    // Sets the point and a mirrored pair of handles: outCtrl as given, inCtrl opposite.
    public void SetPoint(int index, Vector3 position, Vector3 outCtrl)
    {
        RageSplinePoint p = Points[index];
        p.point = position;
        p.outCtrl = outCtrl;
        p.inCtrl = -outCtrl;
    }

    // Inserts a natural point at index with no handle length.
    public void AddPoint(int index, Vector3 position) { Insert(index, new RageSplinePoint { point = position, natural = true }); }
    // Inserts a natural point at index with outCtrl as given and inCtrl opposite.
    public void AddPoint(int index, Vector3 position, Vector3 outCtrl)
    {
        Insert(index, new RageSplinePoint { point = position, inCtrl = -outCtrl, outCtrl = outCtrl, natural = true });
    }

    // Inserts a point at that spline position (0..1 over the whole curve) by splitting its segment,
    // so the curve keeps its shape: the neighbours' facing handles shorten, the new point gets the
    // tangent handles of the split (not natural, as their lengths differ).
    public void AddPoint(float splinePosition)
    {
        int segments = SegmentCount();
        if (segments == 0) return;
        float x = Mathf.Clamp01(splinePosition) * segments;
        int i = Math.Min((int)Math.Floor(x), segments - 1);
        float u = x - i;
        RageSplinePoint a = Points[i], b = Points[(i + 1) % Points.Length];
        Vector3 p0 = a.point, c0 = a.point + a.outCtrl, c1 = b.point + b.inCtrl, p1 = b.point;
        Vector3 q0 = Lerp(p0, c0, u), q1 = Lerp(c0, c1, u), q2 = Lerp(c1, p1, u);
        Vector3 r0 = Lerp(q0, q1, u), r1 = Lerp(q1, q2, u);
        Vector3 s = Lerp(r0, r1, u);
        a.outCtrl = q0 - p0;
        b.inCtrl = q2 - p1;
        Insert(i + 1, new RageSplinePoint { point = s, inCtrl = r0 - s, outCtrl = r1 - s, natural = false });
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float u) { return a + (b - a) * u; }

    void Insert(int index, RageSplinePoint p)
    {
        var list = new List<RageSplinePoint>(Points);
        list.Insert(index, p);
        spline.points = list.ToArray();
    }

    public void SetNatural(int index, bool value) { Points[index].natural = value; }
    public bool GetNatural(int index) { return Points[index].natural; }

    // A natural point keeps its handles mirrored: setting one sets the other opposite.
    public void SetInControlPositionPointSpace(int index, Vector3 position)
    {
        RageSplinePoint p = Points[index];
        p.inCtrl = position;
        if (p.natural) p.outCtrl = -position;
    }
    public void SetOutControlPositionPointSpace(int index, Vector3 position)
    {
        RageSplinePoint p = Points[index];
        p.outCtrl = position;
        if (p.natural) p.inCtrl = -position;
    }

    public Vector3 GetInControlPositionWorldSpace(int index)
    {
        RageSplinePoint p = Points[index];
        return transform.TransformPoint(p.point + p.inCtrl);
    }
    public Vector3 GetOutControlPositionWorldSpace(int index)
    {
        RageSplinePoint p = Points[index];
        return transform.TransformPoint(p.point + p.outCtrl);
    }
    public void SetInControlPositionWorldSpace(int index, Vector3 position)
    {
        SetInControlPositionPointSpace(index, transform.InverseTransformPoint(position) - Points[index].point);
    }
    public void SetOutControlPositionWorldSpace(int index, Vector3 position)
    {
        SetOutControlPositionPointSpace(index, transform.InverseTransformPoint(position) - Points[index].point);
    }

    // ---- the curve ----

    // Open (first point to last) for the Free outline and Line physics; otherwise closed.
    bool Open { get { return outline == Outline.Free || physics == Physics.Line; } }
    int Density { get { return Math.Max(1, VertexDensity); } }

    int SegmentCount()
    {
        int n = Points.Length;
        if (n < 2) return 0;
        return Open ? n - 1 : n;
    }

    Vector3 SegmentPosition(int i, float u)
    {
        RageSplinePoint a = Points[i], b = Points[(i + 1) % Points.Length];
        float v = 1f - u;
        return a.point * (v * v * v) + (a.point + a.outCtrl) * (3f * v * v * u)
             + (b.point + b.inCtrl) * (3f * v * u * u) + b.point * (u * u * u);
    }

    // The position at a spline position 0..1 over the whole curve, in point space.
    Vector3 CurvePosition(float t)
    {
        int segments = SegmentCount();
        if (segments == 0) return Points.Length > 0 ? Points[0].point : Vector3.zero;
        float x = Mathf.Clamp01(t) * segments;
        int i = Math.Min((int)Math.Floor(x), segments - 1);
        return SegmentPosition(i, x - i);
    }

    // VertexDensity samples per segment; an open curve ends with its last point.
    List<Vector3> Samples()
    {
        var list = new List<Vector3>();
        int segments = SegmentCount();
        if (segments == 0)
        {
            foreach (RageSplinePoint p in Points) list.Add(p.point);
            return list;
        }
        int d = Density;
        for (int i = 0; i < segments; i++)
            for (int k = 0; k < d; k++) list.Add(SegmentPosition(i, (float)k / d));
        if (Open) list.Add(Points[Points.Length - 1].point);
        return list;
    }

    public int vertexCount { get { return GetVertexCount(); } }
    public int GetVertexCount()
    {
        int segments = SegmentCount();
        if (segments == 0) return Points.Length;
        return segments * Density + (Open ? 1 : 0);
    }

    // count positions evenly spaced in spline position from start to end, both included.
    public RageVertex[] GetSplits(int count, float start, float end)
    {
        var result = new RageVertex[Math.Max(0, count)];
        for (int i = 0; i < result.Length; i++)
        {
            float t = result.Length == 1 ? start : start + (end - start) * i / (result.Length - 1);
            result[i] = new RageVertex { position = CurvePosition(t) };
        }
        return result;
    }

    // The spline position (0..1) of the curve point nearest to target (point space, by x and y).
    public float GetNearestSplinePosition(Vector3 target)
    {
        int segments = SegmentCount();
        if (segments == 0) return 0f;
        var goal = new Vector2(target.x, target.y);
        int steps = segments * 32;
        float best = 0f, bestDist = float.MaxValue;
        for (int k = 0; k <= steps; k++)
        {
            float t = (float)k / steps;
            float dist = DistanceAt(t, goal);
            if (dist < bestDist) { bestDist = dist; best = t; }
        }
        for (float step = 0.5f / steps; step > 1e-7f; step *= 0.5f)
        {
            foreach (float t in new[] { best - step, best + step })
            {
                float c = Mathf.Clamp01(t);
                float dist = DistanceAt(c, goal);
                if (dist < bestDist) { bestDist = dist; best = c; }
            }
        }
        return best;
    }

    float DistanceAt(float t, Vector2 goal)
    {
        Vector3 p = CurvePosition(t);
        return (new Vector2(p.x, p.y) - goal).sqrMagnitude;
    }

    // ---- mesh and physics ----

    public void RefreshMesh() { RefreshShape(); }
    public void RefreshMeshInEditor(bool forceRefresh, bool triangulation, bool tangents) { RefreshShape(); }

    // The mesh's vertices are the curve's samples (what the renderer's bounds come from); then the physics.
    void RefreshShape()
    {
        GetComponent<MeshFilter>().mesh.vertices = Samples().ToArray();
        RefreshPhysics();
    }

    // Polygon: the closed curve's samples; Line: the open curve's samples offset by half OutlineWidth to
    // each side, out along one side and back along the other. Adds the PolygonCollider2D when missing.
    void RefreshPhysics()
    {
        if (physics == Physics.None) return;
        PolygonCollider2D col = GetComponent<PolygonCollider2D>();
        if (col == null)
        {
            col = gameObject.AddComponent<PolygonCollider2D>();
            col.isTrigger = physicsIsTrigger;
        }
        List<Vector3> samples = Samples();
        var path = new List<Vector2>();
        if (physics == Physics.Polygon)
        {
            foreach (Vector3 s in samples) path.Add(new Vector2(s.x, s.y));
        }
        else
        {
            float half = OutlineWidth * 0.5f;
            var left = new List<Vector2>();
            var right = new List<Vector2>();
            Vector2 normal = new Vector2(0f, 1f);
            for (int k = 0; k < samples.Count; k++)
            {
                Vector3 from = samples[Math.Max(0, k - 1)], to = samples[Math.Min(samples.Count - 1, k + 1)];
                var dir = new Vector2(to.x - from.x, to.y - from.y);
                if (dir.sqrMagnitude > 1e-12f) normal = new Vector2(-dir.y, dir.x).normalized;
                var s = new Vector2(samples[k].x, samples[k].y);
                left.Add(s + normal * half);
                right.Add(s - normal * half);
            }
            right.Reverse();
            path.AddRange(left);
            path.AddRange(right);
        }
        col.pathCount = 1;
        col.SetPath(0, path.ToArray());
    }
}
