/*
 * Rebuilds loaded level data into scene objects and registers each one in the shared id table.
 * Every loader walks its list in order. The object is built, either through editorF or directly in
 * load_obj, and left in GB.Rage. It is then given an id and added to all_object, and
 * load_add_group runs. Ids must stay unique across all loaders in one load, and switches need the
 * objects they link to already registered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Draw_my : MonoBehaviour
{
	public static int AddPoint = 0;
	/// <summary>
	/// Id-to-spline table filled by every loader. Dictionary.Add throws if an id is already
	/// present, so two records with the same n, or an n equal to an auto-assigned id, stop the
	/// load.
	/// </summary>
	public static Dictionary<int,RageSpline> all_object = new Dictionary<int,RageSpline>();
	public static Dictionary<int,groupClass> all_group = new Dictionary<int,groupClass>();
	public static List<RageSpline> object_sel = new List<RageSpline>();
	public static SettingsClass SettingsJSON = new SettingsClass();
	public static float point_size = 0.2f;
	public static float line_size = 0.05f;
	public static float point_line_size =0.04f;

	public void load_lights(List<lights_prop> obj_load)
	{

		for (int i = 0; i < obj_load.Count; i++) 
		{
			
			editorF.CreateLight (obj_load[i].p.x,obj_load[i].p.y,obj_load[i].r,
				new Color(obj_load[i].c.x,obj_load[i].c.y,obj_load[i].c.z,obj_load[i].c.w),
				obj_load[i].w,
				obj_load[i].h,obj_load[i].t,
				obj_load[i].i,obj_load[i].z,Special.transform,true,obj_load[i].gr);

			// An n of 0 means no stored id, so the incremented counter becomes the id. A stored n
			// is kept, but the counter still advances: from 0, records with n 0, 7, 0 get ids 1,
			// 7, 3.
			if (obj_load [i].n == 0) {
				nn_load++;
				GB.Rage.id = nn_load;
				all_object.Add (GB.Rage.id, GB.Rage);
			} else {
				nn_load++;
				GB.Rage.id=obj_load [i].n;
				all_object.Add (GB.Rage.id, GB.Rage);
			}
				
			load_add_group ();
		}

	}

	public void load_text(List<text_prop> obj_load)
	{

		for (int i = 0; i < obj_load.Count; i++) 
		{
			editorF.CreateText (obj_load[i].p, obj_load[i].r, 
				new Color(obj_load[i].c.x,obj_load[i].c.y,obj_load[i].c.z,obj_load[i].c.w),
				obj_load[i].t,obj_load[i].i,obj_load[i].l,obj_load[i].z,Objects.transform,obj_load[i].a,obj_load[i].s,true,obj_load[i].gr);

			if (obj_load [i].n == 0) {
				nn_load++;
				GB.Rage.id = nn_load;
				all_object.Add (GB.Rage.id, GB.Rage);
			} else {
				nn_load++;
				GB.Rage.id=obj_load [i].n;
				all_object.Add (GB.Rage.id, GB.Rage);
			}

			load_add_group ();

		}

	}

	/// <summary>
	/// CreateSwitch looks up o1 and o2 in all_object, so this must run after the objects those
	/// switches reference are loaded.
	/// </summary>
	public void load_switch(List<switch_prop> obj_load)
	{

		for (int i = 0; i < obj_load.Count; i++) 
		{
			
		editorF.CreateSwitch(obj_load[i].p.x, obj_load[i].p.y,
			obj_load[i].r,new Color(obj_load[i].c.x,obj_load[i].c.y,obj_load[i].c.z,obj_load[i].c.w),
			obj_load[i].z, obj_load[i].o1,obj_load[i].o2,obj_load[i].i,obj_load[i].a,
				obj_load[i].o,obj_load[i].m,obj_load[i].mi,obj_load[i].ch,obj_load[i].w,Special.transform,true,obj_load[i].gr);

			if (obj_load [i].n == 0) {
				nn_load++;
				GB.Rage.id = nn_load;
				all_object.Add (GB.Rage.id, GB.Rage);
			} else {
				nn_load++;
				GB.Rage.id = obj_load [i].n;
				all_object.Add (GB.Rage.id, GB.Rage);
			}

			load_add_group ();

		}

	}

	/// <summary>
	/// Builds each shape directly: a new GameObject tagged "drag" under Objects, placed, rotated
	/// about Z and scaled from the record, with a RageSpline added.
	/// </summary>
	public void load_obj(List<objects_prop> obj_load)
	{

		for (int i = 0; i < obj_load.Count; i++) 
		{
			boxColliderObj = new GameObject ();
			boxColliderObj.name = obj_load[i].t;
			boxColliderObj.tag = "drag";
			boxColliderObj.transform.position = new Vector3 (obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
			boxColliderObj.transform.rotation = Quaternion.AngleAxis (obj_load[i].r, Vector3.forward);
			boxColliderObj.transform.localScale = new Vector3 (obj_load[i].s.x, obj_load[i].s.y, 1);
			boxColliderObj.transform.parent = Objects.transform;
			GB.Rage =boxColliderObj.AddComponent<RageSpline>();

			GB.Rage.SetFill(RageSpline.Fill.Solid);
			GB.Rage.SetFillColor1(new Color(obj_load[i].c.x,obj_load[i].c.y,obj_load[i].c.z,obj_load[i].c.w));


			// The first two entries of v are written into existing point slots, so a v with fewer
			// than two entries throws on indexing.
			GB.Rage.SetNatural(0,obj_load[i].v[0].natural);
			GB.Rage.SetPoint(0,obj_load[i].v[0].point);
			GB.Rage.SetInControlPositionPointSpace(0,obj_load[i].v[0].inCtrl);
			GB.Rage.SetOutControlPositionPointSpace(0,obj_load[i].v[0].outCtrl);

			GB.Rage.SetNatural(1,obj_load[i].v[1].natural);
			GB.Rage.SetPoint(1,obj_load[i].v[1].point);
			GB.Rage.SetInControlPositionPointSpace(1,obj_load[i].v[1].inCtrl);
			GB.Rage.SetOutControlPositionPointSpace(1,obj_load[i].v[1].outCtrl);

			// Later points are inserted with AddPoint at their own index before their settings are
			// applied.
			for (int q = 2; q < obj_load[i].v.Length; q++) {
				GB.Rage.AddPoint(q, obj_load[i].v[q].point);
				GB.Rage.SetNatural(q,obj_load[i].v[q].natural);
				GB.Rage.SetInControlPositionPointSpace(q,obj_load[i].v[q].inCtrl);
				GB.Rage.SetOutControlPositionPointSpace(q,obj_load[i].v[q].outCtrl);
			}

			GB.Rage.VertexDensity = obj_load [i].g;
			GB.Rage.antiAliasingWidth = 0f;
			GB.Rage.LockPhysicsToAppearence = true;

			// The name comes from the record's t. "l" turns the shape into an unfilled outline of
			// width w with line physics; any other name stays a filled polygon.
			if (GB.Rage.name == "l") {
				
				GB.Rage.SetOutline(RageSpline.Outline.Free);
				GB.Rage.fill = RageSpline.Fill.None;
				GB.Rage.SetPhysics(RageSpline.Physics.Line);
				GB.Rage.corners = RageSpline.Corner.Beak;
				GB.Rage.SetOutlineColor1(new Color(obj_load[i].c.x,obj_load[i].c.y,obj_load[i].c.z,obj_load[i].c.w));
				GB.Rage.OutlineWidth = obj_load [i].w;
			}
			else
			{
				GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
			}

			Renderer rend = GB.Rage.GetComponent<Renderer>();

			// The layer name is "z " plus i, so i = 2 gives "z 2". GB.Order rises per object, so
			// later shapes sort above earlier ones.
			rend.sortingLayerName = "z "+obj_load [i].i;

			rend.sortingOrder = GB.Order;

			GB.Order++;

			if (obj_load [i].n == 0) {
				nn_load++;
				GB.Rage.id = nn_load;
				all_object.Add (GB.Rage.id, GB.Rage);
			} else {
				nn_load++;
				GB.Rage.id=obj_load [i].n;
				all_object.Add (GB.Rage.id, GB.Rage);
			}

			GB.Rage.group = obj_load [i].gr;

			load_add_group ();

			GB.Rage.layer = obj_load [i].i;
			GB.Rage.shadow = obj_load [i].h;
			GB.Rage.light = obj_load [i].li;
			GB.Rage.RefreshMeshInEditor(true,true,true);

			if (GB.Rage.light == 1) {
				GB.Rage.GetComponent<Renderer>().material = new Material(Shader.Find("Sprites/SFSoftShadowNoLight"));
			}

			// Copying gives this renderer its own material instance, so the writes below and in
			// LightZ don't reach other objects. A nonzero i copies again before setting _Reff to
			// 0.
			rend.material = new Material (rend.material);
			rend.material.name = "newMat";

			if (obj_load [i].i != 0) {
				rend.material = new Material (rend.material);
				rend.material.SetInt ("_Reff", 0);
			} 

			editorF.LightZ (obj_load [i].i, rend);
			GB.Rage.locked=obj_load [i].z;

			if (obj_load [i].o == 1) {
				GB.Rage.gameObject.GetComponent<PolygonCollider2D> ().isTrigger = true ;
			}

			// Friction grows with the square of f and bounciness linearly with b: f = 5 gives
			// 0.25, b = 10 gives 0.2. The raw values are also kept on the spline.
			PhysicsMaterial2D mat = new PhysicsMaterial2D();
			mat.name = "m";
			mat.friction =  obj_load [i].f * obj_load [i].f * 0.01f;
			mat.bounciness= obj_load [i].b * 0.02f;
			PolygonCollider2D Coll = boxColliderObj.GetComponent<PolygonCollider2D>();
			Coll.sharedMaterial = mat;

			GB.Rage.mass= obj_load [i].m;
			GB.Rage.friction= obj_load [i].f;
			GB.Rage.bounce= obj_load [i].b;
			GB.Rage.coll= obj_load [i].o;

		}

	}

	/// <summary>
	/// Reopens the current boxColliderObj for drawing. It clears the "drag" tag, switches to the
	/// draw menu and sends StartObj with 2; a spline named "l_edit" gets show_width first.
	/// </summary>
	public void  edit_obj(string tip){
		count = 0;
		boxColliderObj.name = tip;
		boxColliderObj.tag = "Untagged";
		GB.Rage=boxColliderObj.GetComponent<RageSpline>();
		MenuDraw.SetActive(true);
		MenuObject.SetActive(false);

		if ( GB.Rage.name == "l_edit") {
			SendMessage("show_width");
			}

		SendMessage("StartObj",2);

	}

public void  edit_obj_old(string tip){

		foreach (RageSpline sel in object_sel) {

			LineRenderer line=sel.gameObject.GetComponent<LineRenderer>();

			update_line(line);


		}

}
}
