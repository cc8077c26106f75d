/*
 * Static helpers that instantiate Resources prefabs for lights, text and switches, set up their
 * RageSpline and leave it in GB.Rage for the caller to register. Each create call bumps GB.Order
 * or GB.OrderSpecial, so sorting order follows creation order. The editor flag chooses between
 * visible, editable objects and hidden or runtime-wired ones; for switches it selects entirely
 * different work. LightZ maps a layer value to two shader mix factors, and FadeCanvas interpolates
 * a CanvasGroup's alpha over time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class editorF
{
	/// <summary>
	/// Shared between calls; it holds whichever of o1 or o2 is nonzero when a switch links to just
	/// one object.
	/// </summary>
	static int linkedIndex;

	public static void testObject(GameObject newGameObject){
		
		Debug.Log("TEST "+newGameObject.name);
	}

	/// <summary>
	/// Spawns prefab "Sprites/s" rotated r degrees about Z. w and h size both the RectTransform and
	/// the spline's stored width and height.
	/// </summary>
	public static void CreateLight(float x,float y,float r,Color col,int w,int h,int tip,float intensity,int zamok,Transform par,bool editor,int gr){

		GameObject prefab =(GameObject) Resources.Load("Sprites/s", typeof(GameObject));

		var light = GameObject.Instantiate(prefab, new Vector3(x,y,0) , Quaternion.AngleAxis(r, Vector3.forward)) as GameObject;
		var sf = light.GetComponent<SFLight>();

		sf.color = col;
		sf.intensity = intensity;
		light.GetComponent<RectTransform>().sizeDelta = new Vector2 (w, h);
		light.transform.SetParent (par);
		light.name = "s";
		GB.Rage=light.GetComponent<RageSpline>();

		// Set again after SetParent, so x and y end up as coordinates local to par rather than
		// world coordinates.
		GB.Rage.transform.localPosition = new Vector3 (x,y, 0);
		GB.Rage.mass=0;
		GB.Rage.friction=0;
		GB.Rage.bounce=0;
		GB.Rage.intensity = intensity;
		GB.Rage.width = w;
		GB.Rage.height = h;
		GB.Rage.SetFillColor1(col);
		GB.Rage.locked=zamok;
		Renderer rend = GB.Rage.GetComponent<Renderer>();
		rend.sortingOrder = GB.OrderSpecial;

		// Outside the editor the spline is hidden and its PolygonCollider2D is switched off.
		if ( editor==false) 
		{
			GB.Rage.Visible=false;
			GB.Rage.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
		}

		GB.Rage.tip=tip;
		GB.Rage.group = gr;

		// tip 0 gives a point light with a centred pivot. Any other tip gives a spot light pivoted
		// at its left edge, so it extends to one side of its position. The icon texture matches.
		if (tip==0) {
			GB.Rage.gameObject.GetComponent<SFLight>().cookieTexture = (Texture2D)Resources.Load("Sprites/Point");
			GB.Rage.gameObject.GetComponent<RectTransform>().pivot= new Vector2 (0.5f, 0.5f);
			Texture txTemp = Resources.Load ( "Sprites/editor/Button_light", typeof(Texture) ) as Texture;
			GB.Rage.gameObject.GetComponent<MeshRenderer>().material.mainTexture= txTemp;
		} else {
			GB.Rage.gameObject.GetComponent<SFLight>().cookieTexture = (Texture2D)Resources.Load("Sprites/Spot");
			GB.Rage.gameObject.GetComponent<RectTransform>().pivot= new Vector2 (0, 0.5f);
			Texture txTemp = Resources.Load ( "Sprites/editor/Button_spot", typeof(Texture) ) as Texture;
			GB.Rage.gameObject.GetComponent<MeshRenderer>().material.mainTexture= txTemp;
		}

		GB.Rage.RefreshMeshInEditor(true,true,false);

		GB.OrderSpecial++;

	}

	/// <summary>
	/// Spawns prefab "Sprites/t". An a of 0, 1 or 2 selects left, centre or right alignment; other
	/// values keep the prefab's alignment.
	/// </summary>
	public static void CreateText(Vector3 pos,float r,Color col,string loadtext,int i,int l,int zamok
		,Transform par,int a,int s,bool editor,int gr){

		GameObject prefab =(GameObject) Resources.Load("Sprites/t", typeof(GameObject));

		var txt = GameObject.Instantiate(prefab, pos , Quaternion.AngleAxis(r, Vector3.forward)) as GameObject;
		var textmesh = txt.GetComponentInChildren<TextMesh>();

		textmesh.color = col;
		textmesh.text = loadtext;
		if (a==0) {textmesh.alignment= TextAlignment.Left;}
		if (a==1) {textmesh.alignment= TextAlignment.Center;}
		if (a==2) {textmesh.alignment= TextAlignment.Right;}
		textmesh.fontSize=s;

		txt.transform.SetParent (par);
		txt.name = "t";

		GB.Rage=txt.GetComponent<RageSpline>();

		GB.Rage.text_alignment=a;
		GB.Rage.text_size = s;

		GB.Rage.transform.localPosition = pos;
		GB.Rage.mass=0;
		GB.Rage.friction=0;
		GB.Rage.bounce=0;
		GB.Rage.SetFillColor1(col);
		GB.Rage.locked=zamok;
		GB.Rage.group = gr;

		Renderer rend = GB.Rage.GetComponent<Renderer>();

		// The spline renderer, and for objects named "t" also the TextMesh renderer, get layer "z
		// "+i and order l, so text and backing shape sort together.
		rend.sortingLayerName = "z "+i;
		rend.sortingOrder = l;

		GB.Rage.layer = i;

		if (GB.Rage.name == "t") {
			Renderer rend2 = textmesh.GetComponent<Renderer>();

			rend2.sortingLayerName = "z "+i;
			rend2.sortingOrder = l;

			// l also becomes the sibling index. In the editor the main camera is sent OrderUpdate;
			// otherwise the spline is hidden.
			GB.Rage.transform.SetSiblingIndex(l);

			if ( editor==true) 
			{
				Camera.main.SendMessage("OrderUpdate");
			} 
			else 
			{
				GB.Rage.Visible=false;
			}


		}

		GB.Rage.RefreshMeshInEditor(true,true,false);

		GB.Order++;

	}

	/// <summary>
	/// With editor true this builds the visible switch icon and link line. With editor false it
	/// creates nothing and attaches trigger data to the linked objects instead. Both paths index
	/// Draw_my.all_object with o1 and o2, so an id that isn't registered throws
	/// KeyNotFoundException.
	/// </summary>
	public static void CreateSwitch(float x,float y,float r,Color col
		,int zamok,int o1,int o2,int i,int a,List<objects_trigger> o
		,List<camera_trigger> m,List<mission_trigger> mi,List<checkpoint_trigger> ch
		,List<weather_trigger> w 
		,Transform par,bool editor,int gr){

		bool tr = true;

		if (editor == true) {

			GameObject prefab =(GameObject) Resources.Load("Sprites/w", typeof(GameObject));

			var s1 = GameObject.Instantiate(prefab, new Vector3(x,y,0) , Quaternion.AngleAxis(0, Vector3.forward)) as GameObject;
			s1.name = "w";
			s1.transform.SetParent (par);
			GB.Rage=s1.GetComponent<RageSpline>();

			GB.Rage.SetFillColor1(col);
			GB.Rage.o1 = o1;
			GB.Rage.o2 = o2;
			GB.Rage.group = gr;

			// With two links the line runs from o1 through the switch to o2, and the switch is
			// added to both objects' SwSpine lists.
			if (o1 != 0 && o2 != 0) {
				LineRenderer lr = GB.Rage.GetComponentInChildren<LineRenderer>();
				lr.SetPosition(0,Draw_my.all_object [o1].transform.position);
				lr.SetPosition(1,GB.Rage.transform.position);
				lr.SetPosition(2,Draw_my.all_object [o2].transform.position);
				lr.startColor = col;
				lr.endColor = col;

				Draw_my.all_object [o1].SwSpine.Add(GB.Rage);
				Draw_my.all_object [o2].SwSpine.Add(GB.Rage);

			}

			// With one link the line runs from the switch to the object, with its last two points
			// on the same spot. With no links no line positions are set.
			if ((o1 == 0 && o2 != 0) || (o2 == 0 && o1 != 0) ) {

				if (o1 != 0)
					linkedIndex = o1;

				if (o2 != 0)
					linkedIndex = o2;

				LineRenderer lr = GB.Rage.GetComponentInChildren<LineRenderer>();
				lr.SetPosition(0,GB.Rage.transform.position);
				lr.SetPosition(1,Draw_my.all_object [linkedIndex].transform.position);
				lr.SetPosition(2,Draw_my.all_object [linkedIndex].transform.position);
				lr.startColor = col;
				lr.endColor = col;

				Draw_my.all_object [linkedIndex].SwSpine.Add(GB.Rage);

			}		

			GB.Rage.tr_invert = i;
			GB.Rage.tr_activate = a;

			if (o.Count > 0) {
				GB.Rage.tr_mass=o[0].m;
				GB.Rage.tr_rot = o[0].r;
				GB.Rage.tr_movex= o[0].x;
				GB.Rage.tr_movey= o[0].y;
				GB.Rage.tr_del = o[0].d;
				GB.Rage.tr_hide= o[0].h;
				GB.Rage.tr_relative= o[0].o;
			}

			Renderer rend = GB.Rage.GetComponent<Renderer>();
			rend.sortingOrder = GB.OrderSpecial;

			// Each trigger kind swaps in a fresh material with its own icon. When several lists
			// are filled, later blocks overwrite the texture and tr_hide, with weather applied
			// last.
			if (m.Count > 0) {
				rend.material = new Material (rend.material);
				rend.material.name = "Mat cam";
				Texture txTemp = Resources.Load ( "Sprites/editor/switch_cam", typeof(Texture) ) as Texture;
				rend.material.mainTexture = txTemp;
				GB.Rage.tr_cam_pos = m[0].v;
				GB.Rage.tr_follow = m[0].f;
				GB.Rage.tr_hide = m[0].h;
				GB.Rage.tr_gaz = m[0].g;
			}

			if (mi.Count > 0) {
				rend.material = new Material (rend.material);
				rend.material.name = "Mat cam";
				Texture txTemp = Resources.Load ( "Sprites/editor/switch_mission", typeof(Texture) ) as Texture;
				rend.material.mainTexture = txTemp;
				GB.Rage.mission_n = mi[0].n;
			}

			if (ch.Count > 0) {
				rend.material = new Material (rend.material);
				rend.material.name = "Mat cam";
				Texture txTemp = Resources.Load ( "Sprites/editor/switch_checkpoint", typeof(Texture) ) as Texture;
				rend.material.mainTexture = txTemp;
				GB.Rage.checkpoint = ch [0].n;
			}

			if (w.Count > 0) {
				rend.material = new Material (rend.material);
				rend.material.name = "Mat cam";
				Texture txTemp = Resources.Load ( "Sprites/editor/switch_weather", typeof(Texture) ) as Texture;
				rend.material.mainTexture = txTemp;
				GB.Rage.tr_time = w[0].t;
				GB.Rage.tr_speed_time = w[0].s;
				GB.Rage.tr_hide = w[0].h;
				GB.Rage.tr_rain = w[0].r;
				GB.Rage.tr_lightning = w[0].l;
				GB.Rage.tr_intensity = w[0].i;
			}

			GB.Rage.mass=0;
			GB.Rage.friction=0;
			GB.Rage.bounce=0;
			GB.Rage.RefreshMeshInEditor(true,true,false);

			GB.OrderSpecial++;

		}

		if (editor == false) {

			// With two links, o1 gets the TriggerAct, targets o2 and is marked tr_one false; mode
			// 3 sends Activate false instead of storing a. o[0] is read unconditionally, so o must
			// not be empty.
			if (o1 != 0 && o2 != 0) {

				RageSpline o1_edit = Draw_my.all_object [o1];

				// A disabled collider is re-enabled only when the object is visible; tr is always
				// true.
				if (Draw_my.all_object [o1].GetComponent<PolygonCollider2D>().enabled == false && Draw_my.all_object [o1].Visible == tr)
					{ Draw_my.all_object [o1].GetComponent<PolygonCollider2D>().enabled = true;}

				if (o1_edit.gameObject.GetComponent<TriggerAct>() == null) 
					{o1_edit.gameObject.AddComponent<TriggerAct>();}
				
				TriggerAct trig = o1_edit.gameObject.GetComponent<TriggerAct>();

				trig.tr_mass.Add( o [0].m);
				trig.tr_rot.Add(o [0].r);
				trig.tr_movx.Add(o [0].x);
				trig.tr_movy.Add(o [0].y);
				trig.tr_del.Add(o [0].d);
				trig.tr_hide.Add(o [0].h);
				trig.tr_relative.Add(o [0].o);
				trig.tr_one.Add(false);

				if (a != 3)
					{ trig.tr_act = a;}

				trig.target_obj.Add(Draw_my.all_object [o2]);

				if (a == 3) 
					{ o1_edit.gameObject.SendMessage ("Activate", false);}

				o1_edit.gameObject.SendMessage ("ActivateStart");

				}

				// With one link, the linked object gets a TriggerAct that targets itself, marked
				// tr_one true, plus any camera, mission, checkpoint and weather values. Mode 3
				// sends Activate true.
				if ((o1 == 0 && o2 != 0) || (o2 == 0 && o1 != 0)) {

					if (o1 != 0)
						linkedIndex = o1;

					if (o2 != 0)
						linkedIndex = o2;

					RageSpline linked_edit = Draw_my.all_object [linkedIndex];


				if (Draw_my.all_object [linkedIndex].GetComponent<PolygonCollider2D>().enabled == false && Draw_my.all_object [linkedIndex].Visible == tr) 
					{ Draw_my.all_object [linkedIndex].GetComponent<PolygonCollider2D>().enabled = true;}

				if (linked_edit.gameObject.GetComponent<TriggerAct>() == null) 
					{linked_edit.gameObject.AddComponent<TriggerAct>();}
					
				TriggerAct trig = linked_edit.gameObject.GetComponent<TriggerAct>();

				trig.tr_mass.Add(o [0].m);
				trig.tr_rot.Add(o [0].r);
				trig.tr_movx.Add(o [0].x);
				trig.tr_movy.Add(o [0].y);
				trig.tr_del.Add(o [0].d);
				trig.tr_hide.Add(o [0].h);
				trig.tr_relative.Add(o [0].o);
				trig.tr_one.Add(true);

				if (m.Count > 0) {
					trig.tr_cam_pos.Add(m [0].v);
					trig.tr_follow.Add(m [0].f);
					trig.tr_gaz.Add(m [0].g);
				}

				if (mi.Count > 0) {
					trig.tr_mission.Add(mi [0].n);
				}

				if (ch.Count > 0) {
					trig.tr_checkpoint.Add(ch [0].n);
					// checkpoint_on is cleared only while no checkpoint is saved, that is, while
					// GB.savCheckpoint is still the origin.
					if (GB.savCheckpoint == new Vector3(0,0,0)) {
						trig.checkpoint_on=0;
					}
				}

				if (w.Count > 0) {
					trig.tr_weather.Add(w [0].t);
					trig.tr_speed_time.Add(w [0].s);
					trig.tr_rain.Add(w [0].r);
					trig.tr_lightning.Add(w [0].l);
					trig.tr_intensity.Add(w [0].i);
				}

				if (a != 3)
					{ trig.tr_act = a;}

				trig.target_obj.Add(Draw_my.all_object [linkedIndex]);

				if (a == 3) 
					{ linked_edit.gameObject.SendMessage ("Activate", true);}

				linked_edit.gameObject.SendMessage ("ActivateStart");

				}
		}

	}

	/// <summary>
	/// Values of 1 and up blend linearly, so 30 gives _SoftHardMix 0.7 and _AmbientOnlyMix 0.3. A
	/// value of 0 gives 1 and 0; negative values give 0 and 1.
	/// </summary>
	public static void LightZ(int z_val,Renderer renderCom){

		if (z_val >= 1) {
			float z1 = 1 - z_val / 100f;
			renderCom.material.SetFloat ("_SoftHardMix", z1);
			float z2 = z_val / 100f;
			renderCom.material.SetFloat ("_AmbientOnlyMix", z2);
		}

		if (z_val == 0) {
			renderCom.material.SetFloat ("_SoftHardMix", 1);
			renderCom.material.SetFloat ("_AmbientOnlyMix", 0);
		}

		if (z_val < 0) {
			renderCom.material.SetFloat ("_SoftHardMix", 0);
			renderCom.material.SetFloat ("_AmbientOnlyMix", 1);
		}
	}

	/// <summary>
	/// Yields once per frame until duration has passed, then pins alpha to endAlpha so the final
	/// value is exact.
	/// </summary>
	public static IEnumerator FadeCanvas(CanvasGroup canvas,
		float startAlpha,float endAlpha, float duration)
	{
		float startTime = Time.time;
		float endTime = Time.time + duration;
		float elapsedTime = 0.0f;
		canvas.alpha = startAlpha;

		while (Time.time <= endTime)
		{
			elapsedTime = Time.time - startTime;
			// Equals elapsedTime / duration. With duration 2 and 0.5 s elapsed it is 0.25, so a
			// fade from 1 to 0 shows alpha 0.75. At elapsed 0 it evaluates to 0.
			float percentage = 1.0f / (duration / elapsedTime);

			// Both branches compute the same linear step from startAlpha toward endAlpha.
			if (startAlpha > endAlpha) {
				canvas.alpha = startAlpha - percentage * (startAlpha - endAlpha);
			}
			else {
				canvas.alpha = startAlpha + percentage * (endAlpha - startAlpha);
			}


			yield return new WaitForEndOfFrame();
		}

		canvas.alpha = endAlpha;
	}


}
