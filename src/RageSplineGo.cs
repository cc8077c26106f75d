/*
 * The point markers of the spline being drawn or edited (GB.Rage): for each point i a "Point i" marker and
 * its "HandleIn i" and "HandleOut i" markers, each a small round RageSpline with a collider, tagged "point",
 * so that the editor can tap and drag them. A handle marker draws a line to its point.
 * Point markers are round (VertexDensity 5) when the point has handles, a diamond (1) when not;
 * handle markers are round while the point is natural.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class RageSplineGo : MonoBehaviour
{
	static Color pointColor = new Color(1f, 1f, 1f, 1f);
	static Color handleColor = new Color(0f, 0.6f, 1f, 1f);

	// 1: a new shape begins with its point 0; 2: markers for every point of GB.Rage
	void StartObj(int tip)
	{
		GB.pointMarker.Clear();
		if (tip == 1)
		{
			AddMarkers(0, true);
		}
		if (tip == 2)
		{
			for (int i = 0; i < GB.Rage.GetPointCount(); i++)
			{
				bool handles = GB.Rage.GetInControlPositionWorldSpace(i) != GB.Rage.GetOutControlPositionWorldSpace(i);
				AddMarkers(i, handles);
			}
		}
	}

	// markers for the point just added (the last one), its handles shown or not
	void addPoint(bool handles)
	{
		AddMarkers(GB.Rage.GetPointCount() - 1, handles);
	}

	// a marker was moved: write it back into GB.Rage and put its point's markers on the spline
	void refreshEdit(Transform marker)
	{
		int i = int.Parse(Regex.Replace(marker.name, "[^0-9]", ""));
		if (marker.name.StartsWith("Point"))
		{
			Vector3 p = GB.Rage.transform.InverseTransformPoint(marker.position);
			p.z = GB.Rage.spline.points[i].point.z;
			GB.Rage.SetPoint(i, p);
		}
		if (marker.name.StartsWith("HandleIn"))
		{
			GB.Rage.SetInControlPositionWorldSpace(i, marker.position);
		}
		if (marker.name.StartsWith("HandleOut"))
		{
			GB.Rage.SetOutControlPositionWorldSpace(i, marker.position);
		}
		GB.Rage.RefreshMesh();
		GameObject point = marker.name.StartsWith("Point") ? marker.gameObject : GameObject.Find("Point " + i);
		if (point)
		{
			point.transform.position = GB.Rage.transform.TransformPoint(GB.Rage.spline.points[i].point);
		}
		ToPoint(GB.Rage, i);
	}

	// no point is marked as selected
	void clear_point()
	{
		foreach (GameObject marker in GameObject.FindGameObjectsWithTag("point"))
		{
			if (marker.name.StartsWith("Point"))
			{
				RageSpline rs = marker.GetComponent<RageSpline>();
				rs.SetFillColor1(pointColor);
				rs.SetOutlineColor1(pointColor);
				rs.RefreshMeshInEditor(true, true, false);
			}
		}
	}

	// puts the handle markers of point i on its control positions, with their lines to the point
	public static void ToPoint(RageSpline rs, int i)
	{
		Vector3 point = rs.transform.TransformPoint(rs.spline.points[i].point);
		PlaceHandle(GameObject.Find("HandleIn " + i), rs.GetInControlPositionWorldSpace(i), point);
		PlaceHandle(GameObject.Find("HandleOut " + i), rs.GetOutControlPositionWorldSpace(i), point);
	}

	static void PlaceHandle(GameObject handle, Vector3 position, Vector3 point)
	{
		if (!handle)
		{
			return;
		}
		handle.transform.position = position;
		LineRenderer line = handle.GetComponent<LineRenderer>();
		line.SetPosition(0, point);
		line.SetPosition(1, position);
	}

	void AddMarkers(int i, bool handles)
	{
		Vector3 point = GB.Rage.transform.TransformPoint(GB.Rage.spline.points[i].point);
		GameObject marker = Marker("Point " + i, point, pointColor, handles ? 5 : 1);
		GB.pointMarker.Add(marker);
		foreach (string name in new string[] { "HandleIn ", "HandleOut " })
		{
			GameObject handle = Marker(name + i, point, handleColor, GB.Rage.GetNatural(i) ? 5 : 1);
			LineRenderer line = handle.AddComponent<LineRenderer>();
			line.useWorldSpace = true;
			line.positionCount = 2;
			line.startColor = handleColor;
			line.endColor = handleColor;
			handle.GetComponent<RageSpline>().Visible = handles;
			handle.GetComponent<PolygonCollider2D>().enabled = handles;
			// the markers that are replaced may still be there this frame: no look-up by name
			PlaceHandle(handle, name == "HandleIn " ? GB.Rage.GetInControlPositionWorldSpace(i) : GB.Rage.GetOutControlPositionWorldSpace(i), point);
		}
	}

	// a marker: four natural points on a circle of diameter 1 (a diamond at VertexDensity 1), sized like the others by the camera
	GameObject Marker(string name, Vector3 position, Color color, int density)
	{
		GameObject marker = new GameObject(name);
		marker.tag = "point";
		marker.transform.position = position;
		marker.transform.localScale = new Vector3(Draw_my.point_size * transform.localScale.x, Draw_my.point_size * transform.localScale.x, 1f);
		RageSpline rs = marker.AddComponent<RageSpline>();
		rs.SetPoint(0, new Vector3(0.5f, 0f, 0f), new Vector3(0f, 0.276f, 0f));
		rs.SetPoint(1, new Vector3(0f, 0.5f, 0f), new Vector3(-0.276f, 0f, 0f));
		rs.AddPoint(2, new Vector3(-0.5f, 0f, 0f), new Vector3(0f, -0.276f, 0f));
		rs.AddPoint(3, new Vector3(0f, -0.5f, 0f), new Vector3(0.276f, 0f, 0f));
		rs.SetFill(RageSpline.Fill.Solid);
		rs.SetFillColor1(color);
		rs.SetOutlineColor1(color);
		rs.VertexDensity = density;
		rs.SetPhysics(RageSpline.Physics.Polygon);
		rs.PhysicsIsTrigger = true;
		rs.RefreshMeshInEditor(true, true, false);
		Renderer rend = marker.GetComponent<Renderer>();
		rend.sortingLayerName = "select";
		return marker;
	}
}
