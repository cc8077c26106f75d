// Stand-in for the soft-shadows package's SFPolygon: a shadow caster whose outline is copied from the
// object's PolygonCollider2D (no shadow is drawn).
using UnityEngine;

public class SFPolygon : MonoBehaviour
{
    /// <summary>The outline in the object's local space.</summary>
    public Vector2[] verts = new Vector2[0];

    public void _CopyVertsFromCollider()
    {
        verts = GetComponent<PolygonCollider2D>().points;
    }
}
