/*
 * Turns touch input into editing actions on RageSpline shapes: it picks the topmost collider under
 * the finger, then moves the selection group through the Centr object, moves player, finish, point
 * and marker objects, or resizes the selection with eight handles around a four-line frame.
 * OnFingerDown chooses the target by collider tag and the Draw_my.AddPoint mode and stores toDrag,
 * dist and offset. OnFingerDrag reads those values on each move, snapping to GB.Grid when it is
 * on. OnFingerUp clears the gesture flags. A second tap on the same point or handle, before
 * reset_tap runs, toggles its control handles or its natural flag. State is shared with other
 * scripts through the static fields, the Draw_my and GB statics, and SendMessage calls to
 * components on the same GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using Lean;

public class Drag : MonoBehaviour
{
	/// <summary>
	/// Camera-to-target z distance captured at finger down, reused as the depth for
	/// ScreenToWorldPoint on every drag event so the finger maps onto the target's plane.
	/// </summary>
	private float dist;
	/// <summary>
	/// Set at finger down for movable targets; cleared by OnFingerUp or OnMouseUp.
	/// </summary>
	public static bool dragging = false;
	public bool ramka_draw;
	/// <summary>
	/// World vector from the finger point to the grabbed object (or to Centr for "drag" objects),
	/// added back on each drag so the grab point stays under the finger.
	/// </summary>
	public static Vector3 offset;
	private Transform toDrag;
	/// <summary>
	/// sav_wight, sav_height, sav_centr_scale and sav_Centr are a snapshot taken when a frame
	/// handle is pressed; all resize math is relative to them, so repeated drag events do not
	/// compound.
	/// </summary>
	public float sav_wight;
	public float sav_height;
	public Vector3 sav_centr_scale;
	public Vector3 sav_Centr;
	private int marker_index;
	public Camera MainCamera;
	private Vector3 v3, v3cop, pos;
	private RaycastHit hit;
	/// <summary>
	/// When true, the next "drag" event only re-reads offset from Centr's current position instead
	/// of moving anything.
	/// </summary>
	public static bool reset;
	/// <summary>
	/// Makes GetUgol run once per grid drag; reset in OnFingerUp.
	/// </summary>
	private bool get_sdvig;
	private Vector3 sav_pos;
	public GameObject Centr;
	private Vector3 mousePos;
	/// <summary>
	/// Set inside GetObjectTap once a Point or Handle collider is found, and reset before it
	/// returns.
	/// </summary>
	private bool end_find;
	/// <summary>
	/// Four frame line objects: 0 top, 1 bottom, 2 left, 3 right, as placed by Update_ramka.
	/// </summary>
	public GameObject[] Ramka;
	private float wight_ramk, height_ramk;
	/// <summary>
	/// Top-left corner of the selection's collider bounds, filled by GetUgol.
	/// </summary>
	private Vector3 end_ugol;
	/// <summary>
	/// tap_obj counts taps on the collider whose instance id is in obj_id, for double-tap
	/// detection.
	/// </summary>
	private int tap_obj, obj_id;
	private float new_obx;
	private float new_oby;
	/// <summary>
	/// Eight resize handles, created in one batch in Update_ramka and destroyed together in
	/// Remove_ramka_point, so the count is either 0 or 8.
	/// </summary>
	private List<GameObject> SizePoint = new List<GameObject>();

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a disabled component from receiving
	/// finger events and prevents duplicate handlers after re-enabling.
	/// </summary>
	protected virtual void OnEnable()
	{
		// Hook into the events we need
		LeanTouch.OnFingerDown += OnFingerDown;
		LeanTouch.OnFingerUp += OnFingerUp;
		LeanTouch.OnFingerTap += OnFingerTap;
		LeanTouch.OnFingerDrag += OnFingerDrag;
	}

	protected virtual void OnDisable()
	{
		// Unhook the events
		LeanTouch.OnFingerDown -= OnFingerDown;
		LeanTouch.OnFingerUp -= OnFingerUp;
		LeanTouch.OnFingerTap -= OnFingerTap;
		LeanTouch.OnFingerDrag -= OnFingerDrag;
	}


	/// <summary>
	/// Unity calls this when a mouse press on this object's collider is released, which gives a
	/// second path that ends a drag.
	/// </summary>
	void OnMouseUp()
	{
		dragging = false;
		Debug.Log("Heress");
	}

	/// <summary>
	/// Needs a non-empty array, since hits[0] is the default result. The first pass prefers
	/// RageSpline hits with a higher sortingOrder at the same or smaller z; because max_order
	/// starts at 0, a spline with order 0 never wins here. Any collider named "Point" or "Handle"
	/// overrides that choice, and the last such hit in the array wins. Only if none was found does
	/// the second pass pick any hit with a strictly smaller z than the current best. For example,
	/// spline orders 3 and 5 at z 0 give the order-5 one, but a plain collider at z -1 then
	/// replaces it.
	/// </summary>
	RaycastHit2D GetObjectTap(RaycastHit2D[] hits) {
		RaycastHit2D objHit = hits[0];
		int max_order = 0;
		float min_depth = 999f;
		foreach(RaycastHit2D hit in hits) {
			if(!end_find)
			{
				RageSpline spline = hit.collider.GetComponent<RageSpline>();
				if(spline!=null)
				{
					Renderer spline_renderer=spline.GetComponent<Renderer>();
					if(hit.collider.transform.position.z<=min_depth && spline_renderer.sortingOrder>max_order ){
						max_order=spline_renderer.sortingOrder;
						objHit=hit;
						min_depth=hit.collider.transform.position.z;}
				}
			}
			if(hit.collider.name.Contains("Point") || hit.collider.name.Contains("Handle"))
			{
				objHit=hit;
				end_find=true;
			}
		}
		foreach(RaycastHit2D hit in hits) {
			if(!end_find)
			{
				if(hit.collider.transform.position.z<min_depth)
				{
					min_depth=hit.collider.transform.position.z;
					objHit=hit;
				}
			}
		}
		end_find=false;
		return objHit;
	}

	/// <summary>
	/// Scans every selected collider for the smallest bounds.min.x and the largest bounds.max.y.
	/// With an empty selection, end_ugol becomes (0,0,0).
	/// </summary>
	void GetUgol()
	{
		float x1=0;
		float y1=0;
		int found=0;

		foreach(RageSpline rs in Draw_my.object_sel) {

			PolygonCollider2D collider = rs.gameObject.GetComponent<PolygonCollider2D>();

			if(found==0)
			{
				x1=collider.bounds.min.x;
				y1=collider.bounds.max.y;
				found=1;
				print("xx1  "+x1+"yy1 "+y1);
			}

			if(collider.bounds.min.x<x1)
			{x1=collider.bounds.min.x;}
			if(collider.bounds.max.y>y1)
			{y1=collider.bounds.max.y;}

		}
		found=0;
		end_ugol=new Vector3(x1,y1,0);
		print("xx  "+x1+"yy "+y1);
	}

	/// <summary>
	/// For each linked spline in rs.SwSpine, draws a three-point line through object o1, the spline
	/// itself and object o2. An index of 0 means no link. When there are two or more LineRenderers
	/// in the children, the second one is used.
	/// </summary>
	void Update_line_switch(RageSpline rs)
	{
		int i=0;
		foreach(RageSpline sw_spline in rs.SwSpine)
		{
			LineRenderer line;
			LineRenderer[] lines=sw_spline.GetComponentsInChildren<LineRenderer>();
			if(lines.Length>1)
			{line=lines[1];}else{line=lines[0];}


			// If o1 is 0, position 0 keeps whatever value it had before.
			if(sw_spline.o1!=0)
			{
				line.SetPosition(0, Draw_my.all_object[sw_spline.o1].transform.position);
			}
			line.SetPosition(1, sw_spline.transform.position);
			if(sw_spline.o2!=0)
			{
				line.SetPosition(2, Draw_my.all_object[sw_spline.o2].transform.position);
			}else{
				line.SetPosition(2, sw_spline.transform.position);
			}

			// With only o1 linked, the line collapses onto the spline and then runs to o1.
			if(sw_spline.o1!=0 & sw_spline.o2==0)
			{
				line.SetPosition(0, sw_spline.transform.position);
				line.SetPosition(1, sw_spline.transform.position);
				line.SetPosition(2, Draw_my.all_object[sw_spline.o1].transform.position);
			}
			i++;
		}
	}

	/// <summary>
	/// Measures the selection's extents relative to Centr. Because the min and max start at 0, the
	/// box always contains Centr's position. For example, with Centr at (5,5) and one collider
	/// spanning x 6..8 and y 6..7, min_x is 0 and max_x is 3, so the frame spans x 5..8 and y 5..7.
	/// It then places the frame lines and, in the scale tool, the handles. It also refreshes switch
	/// lines of the selected splines.
	/// </summary>
	void Update_ramka()
	{
		float min_x=0;
		float min_y=0;
		float max_x=0;
		float max_y=0;

		foreach(RageSpline rs in Draw_my.object_sel) {

			PolygonCollider2D collider = rs.gameObject.GetComponent<PolygonCollider2D>();

			if(collider.bounds.min.x-Centr.transform.position.x<min_x)
			{min_x=collider.bounds.min.x-Centr.transform.position.x;}
			if(collider.bounds.max.x-Centr.transform.position.x>max_x)
			{max_x=collider.bounds.max.x-Centr.transform.position.x;}
			if(collider.bounds.min.y-Centr.transform.position.y<min_y)
			{min_y=collider.bounds.min.y-Centr.transform.position.y;}
			if(collider.bounds.max.y-Centr.transform.position.y>max_y)
			{max_y=collider.bounds.max.y-Centr.transform.position.y;}

			if(rs.SwSpine.Count>0)
			{
				Update_line_switch(rs);
			}
		}

		// Midpoints are in world space, found by adding Centr back to the relative extents.
		float mid_x=((min_x+Centr.transform.position.x)+(max_x+Centr.transform.position.x))*0.5f;
		float mid_y=((min_y+Centr.transform.position.y)+(max_y+Centr.transform.position.y))*0.5f;




		Ramka[0].transform.position=new Vector3(mid_x,Centr.transform.position.y+max_y, Centr.transform.position.z);
		// Horizontal lines are stretched along x to the box width and vertical lines along y to
		// its height.
		Ramka[0].transform.localScale= new Vector3(max_x-min_x, 1 , 1);
		Ramka[0].SetActive(true);

		Ramka[1].transform.position=new Vector3(mid_x,Centr.transform.position.y+min_y, Centr.transform.position.z);
		Ramka[1].transform.localScale= new Vector3(max_x-min_x, 1 , 1);
		Ramka[1].SetActive(true);

		Ramka[2].transform.position=new Vector3(Centr.transform.position.x+min_x, mid_y, Centr.transform.position.z);
		Ramka[2].transform.localScale= new Vector3(1, max_y-min_y , 1);
		Ramka[2].SetActive(true);

		Ramka[3].transform.position=new Vector3(Centr.transform.position.x+max_x,mid_y, Centr.transform.position.z);
		Ramka[3].transform.localScale= new Vector3(1, max_y-min_y , 1);
		Ramka[3].SetActive(true);

		for(int i=0;i<4;i++)
		{
			LineRenderer lr=Ramka[i].GetComponent<LineRenderer>();
			// Widths are multiplied by the first camera's localScale.x, so line thickness follows
			// that camera's scale.
			lr.widthMultiplier = Draw_my.line_size*Camera.allCameras[0].transform.localScale.x;
			lr.startWidth=Draw_my.line_size*Camera.allCameras[0].transform.localScale.x;
			lr.endWidth=Draw_my.line_size*Camera.allCameras[0].transform.localScale.x;
		}

		// wight_ramk and height_ramk are copied into the sav_ snapshot when a handle is pressed.
		wight_ramk=max_x-min_x;
		height_ramk=max_y-min_y;

		print("RAZMER "+(max_x-min_x) +"count "+Draw_my.object_sel.Count);

		if(GB.tool=="scale")
		{

			GameObject size_point_prefab = (GameObject)Resources.Load("Sprites/SizePoint", typeof(GameObject));

			// Handles are loaded and created only once; later calls just move them.
			if(SizePoint.Count==0)
			{
				for(int i=0;i<8;i++)
				{
					GameObject size_point = Instantiate(size_point_prefab, new Vector3(0,0,0), size_point_prefab.transform.localRotation);
					size_point.name = "SizePoint "+i;
					SizePoint.Add(size_point);
				}
			}

			// Handle order runs clockwise from top-left: 0 top-left, 1 top-middle, 2 top-right, 3
			// right-middle, 4 bottom-right, 5 bottom-middle, 6 bottom-left, 7 left-middle.
			// OnFingerDrag relies on these names.
			SizePoint[0].transform.position=new Vector3(Centr.transform.position.x+min_x,Centr.transform.position.y+max_y,Centr.transform.position.z);
			SizePoint[1].transform.position=new Vector3(mid_x,Centr.transform.position.y+max_y,Centr.transform.position.z);
			SizePoint[2].transform.position=new Vector3(Centr.transform.position.x+max_x,Centr.transform.position.y+max_y,Centr.transform.position.z);
			SizePoint[3].transform.position=new Vector3(Centr.transform.position.x+max_x,mid_y,Centr.transform.position.z);
			SizePoint[4].transform.position=new Vector3(Centr.transform.position.x+max_x,Centr.transform.position.y+min_y,Centr.transform.position.z);
			SizePoint[5].transform.position=new Vector3(mid_x,Centr.transform.position.y+min_y,Centr.transform.position.z);
			SizePoint[6].transform.position=new Vector3(Centr.transform.position.x+min_x,Centr.transform.position.y+min_y,Centr.transform.position.z);
			SizePoint[7].transform.position=new Vector3(Centr.transform.position.x+min_x,mid_y,Centr.transform.position.z);
		}

		for(int i=0;i<SizePoint.Count;i++)
		{
			SizePoint[i].transform.localScale = new Vector3(Draw_my.point_size*MainCamera.transform.localScale.x, Draw_my.point_size*MainCamera.transform.localScale.x, 1f);
		}
	}

	void Remove_ramka_point()
	{
		for(int i=0;i<SizePoint.Count;i++)
		{
			Destroy(SizePoint[i]);
		}
		SizePoint.Clear();
		Ramka[0].SetActive(false);
		Ramka[1].SetActive(false);
		Ramka[2].SetActive(false);
		Ramka[3].SetActive(false);
		// Lets another component on this GameObject reset the Centr object after the frame is
		// removed.
		SendMessage("reset_centr");
	}

	/// <summary>
	/// Scheduled 0.3 s after every tap through Invoke, so the double-tap counter restarts.
	/// </summary>
	void reset_tap()
	{tap_obj=0;}

	public void OnFingerTap (LeanFinger finger)
	{
		if (!finger.IsOverGui)
		{

			Ray myRay = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1f));
			var hit2d =  Physics2D.GetRayIntersection(myRay);

			RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(myRay);
			if(hits != null && hits.Length > 0) {
				hit2d = GetObjectTap(hits);
			}

			if(hit2d.collider!=null)
			{

				// Trace: the first tap on A stores A's id and counts 1; a second tap on A counts 2
				// and triggers the actions below. A tap on B instead zeroes obj_id, and the count
				// stays off target until reset_tap clears tap_obj.
				if(tap_obj==0)
				{obj_id=hit2d.collider.GetInstanceID();}
				if(obj_id==hit2d.collider.GetInstanceID() )
				{tap_obj++;}else{obj_id=0;}

				Invoke("reset_tap",0.3f);

				if(tap_obj==2 && obj_id==hit2d.collider.GetInstanceID() && hit2d.collider.name.Contains("Point"))
				{
					// Point index is the digits of the collider name, for example "Point 12" gives
					// 12; a name without digits makes Int32.Parse throw.
					int point_index = Int32.Parse(System.Text.RegularExpressions.Regex.Replace(hit2d.collider.name, "[^0-9]", string.Empty));


					// An in-control x equal to the point's x is read as collapsed handles. In that
					// case the handles are spread 1 unit to each side, shown and made clickable.
					// Otherwise they are collapsed onto the point and hidden, and the point's
					// density goes back to 1.
					if(GB.Rage.GetInControlPositionWorldSpace(point_index).x==hit2d.collider.transform.position.x)
					{
						GB.Rage.SetInControlPositionWorldSpace(point_index, new Vector3(hit2d.collider.transform.position.x-1,hit2d.collider.transform.position.y,hit2d.collider.transform.position.z));

						GB.Rage.SetOutControlPositionWorldSpace(point_index, new Vector3(hit2d.collider.transform.position.x+1,hit2d.collider.transform.position.y,hit2d.collider.transform.position.z));

						RageSplineGo.ToPoint(GB.Rage, point_index);
						GameObject.Find("HandleIn "+point_index).GetComponent<RageSpline>().Visible=true;
						GameObject.Find("HandleOut "+point_index).GetComponent<RageSpline>().Visible=true;

						GameObject.Find("HandleIn "+point_index).GetComponent<PolygonCollider2D>().enabled=true;
						GameObject.Find("HandleOut "+point_index).GetComponent<PolygonCollider2D>().enabled=true;

						hit2d.collider.GetComponent<RageSpline>().VertexDensity=5;
						hit2d.collider.GetComponent<RageSpline>().RefreshMesh();



					}else{

						GB.Rage.SetInControlPositionWorldSpace(point_index, hit2d.collider.transform.position);

						GB.Rage.SetOutControlPositionWorldSpace(point_index, hit2d.collider.transform.position);

						GameObject.Find("HandleIn "+point_index).GetComponent<RageSpline>().Visible=false;
						GameObject.Find("HandleOut "+point_index).GetComponent<RageSpline>().Visible=false;
						GameObject.Find("HandleIn "+point_index).GetComponent<PolygonCollider2D>().enabled=false;
						GameObject.Find("HandleOut "+point_index).GetComponent<PolygonCollider2D>().enabled=false;

						hit2d.collider.GetComponent<RageSpline>().VertexDensity=1;
						hit2d.collider.GetComponent<RageSpline>().RefreshMesh();
					}


					SendMessage("refreshEdit",hit2d.collider.transform);
				}



				if(tap_obj==2 && obj_id==hit2d.collider.GetInstanceID() && hit2d.collider.name.Contains("Handle"))
				{
					int point_index = Int32.Parse(System.Text.RegularExpressions.Regex.Replace(hit2d.collider.name, "[^0-9]", string.Empty));
					// Double tap on a handle flips the point's natural flag and toggles both
					// handles' VertexDensity between 1 and 5; only the switch to 1 also refreshes
					// GB.Rage's mesh.
					GB.Rage.SetNatural(point_index, !GB.Rage.GetNatural(point_index));
					if(GameObject.Find("HandleIn "+point_index).GetComponent<RageSpline>().VertexDensity==1)
					{

						GameObject.Find("HandleIn "+point_index).GetComponent<RageSpline>().VertexDensity=5;
						GameObject.Find("HandleIn "+point_index).GetComponent<RageSpline>().RefreshMesh();
						GameObject.Find("HandleOut "+point_index).GetComponent<RageSpline>().VertexDensity=5;
						GameObject.Find("HandleOut "+point_index).GetComponent<RageSpline>().RefreshMesh();
					}
					else{

						GameObject.Find("HandleIn "+point_index).GetComponent<RageSpline>().VertexDensity=1;
						GameObject.Find("HandleIn "+point_index).GetComponent<RageSpline>().RefreshMesh();
						GameObject.Find("HandleOut "+point_index).GetComponent<RageSpline>().VertexDensity=1;
						GameObject.Find("HandleOut "+point_index).GetComponent<RageSpline>().RefreshMesh();
						GB.Rage.RefreshMeshInEditor(true, true, false);
					}
					SendMessage("refreshEdit",hit2d.collider.transform);
				}

			}
		}
	}
	public void OnFingerDown (LeanFinger finger)
	{
		if (!finger.IsOverGui)
		{
			// Each tag branch below also checks Draw_my.AddPoint: 0 allows moving objects, 1
			// allows frame handles and edit points.
			Ray myRay = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
			var hit2d =  Physics2D.GetRayIntersection(myRay);

			RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(myRay);
			if(hits != null && hits.Length > 0) {
				hit2d = GetObjectTap(hits);
			}

			if(hit2d.collider!=null)
			{
				if(hit2d.collider.tag=="drag" && Draw_my.AddPoint==0)
				{


					RageSpline rs=hit2d.collider.GetComponent<RageSpline>();

					toDrag = hit2d.transform;
					dist = hit2d.transform.position.z - Camera.main.transform.position.z;
					v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
					v3 = Camera.main.ScreenToWorldPoint(v3);
					// For "drag" objects the offset is taken from Centr, not from the tapped
					// object, because the drag moves Centr.
					offset = Centr.transform.position - v3;

					// When the tapped object is not under an object named Centr, the first drag
					// event only re-reads offset from Centr's position at that time, measured
					// against the finger point saved in v3cop.
					if(hit2d.collider.transform.parent.name!="Centr") {reset=true;v3cop=v3;}

					if(Draw_my.object_sel.Count==0 && hit2d.transform.position==Centr.transform.position)
					{reset=false;}

                    // toDrag and offset are set even for locked objects or objects on another
                    // layer, but dragging stays false, so nothing moves.
                    if (rs.locked == 0 && GB.Depth == rs.layer)
                    {
						dragging = true;
					}
				}

				if(hit2d.collider.tag =="ramka" && Draw_my.AddPoint==1)
				{
					toDrag = hit2d.transform;
					dist = hit2d.transform.position.z - Camera.main.transform.position.z;
					v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
					v3 = Camera.main.ScreenToWorldPoint(v3);
					offset = toDrag.position - v3;
					ramka_draw=true;
					// Snapshots the frame and Centr so the handle drag scales from the state at
					// press time.
					sav_Centr=Centr.transform.localPosition;
					sav_wight=wight_ramk;
					sav_height=height_ramk;
					sav_centr_scale=Centr.transform.localScale;
					MonoBehaviour.print("BBEGAN RAMKA"+sav_wight);
				}
				if(hit2d.collider.tag =="player" && Draw_my.AddPoint==0)
				{

					toDrag = hit2d.transform;
					dist = hit2d.transform.position.z - Camera.main.transform.position.z;
					v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
					v3 = Camera.main.ScreenToWorldPoint(v3);
					offset = toDrag.position - v3;
					dragging = true;
				}
				if(hit2d.collider.tag =="finish" && Draw_my.AddPoint==0)
				{
					toDrag = hit2d.transform;
					dist = hit2d.transform.position.z - Camera.main.transform.position.z;
					v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
					v3 = Camera.main.ScreenToWorldPoint(v3);
					offset = toDrag.position - v3;
					dragging = true;
				}

				if(hit2d.collider.tag =="point" && Draw_my.AddPoint==1)
				{

					toDrag = hit2d.transform;
					dist = hit2d.transform.position.z - Camera.main.transform.position.z;
					v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
					v3 = Camera.main.ScreenToWorldPoint(v3);
					offset = toDrag.position - v3;
					dragging = true;
					MonoBehaviour.print("beg point");

					// Lets another component mark the pressed point as selected.
					if(hit2d.collider.name.Contains("Point"))
					{SendMessage("SelectPoint",hit2d.collider.gameObject);}

				}
			}
		}
	}
	public void OnFingerDrag (LeanFinger finger)
	{
		if (!finger.IsOverGui)
		{
			if (dragging||ramka_draw)
			{
				v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
				v3 = Camera.main.ScreenToWorldPoint(v3);

				// Grid snapping rounds to the nearest multiple: with Grid 0.5 and x 1.26,
				// Round(2.52) is 3, giving 1.5. Without the grid, values are rounded to three
				// decimals.
				if(GB.Grid_on)
				{
					float x=v3.x + offset.x;
					float y=v3.y + offset.y;

					new_obx=GB.Grid * Mathf.Round(x/GB.Grid);
					new_oby=GB.Grid * Mathf.Round(y/GB.Grid);
				}
				else
				{
					float x=v3.x + offset.x;
					float y=v3.y + offset.y;
					new_obx=float.Parse(string.Format("{0:F3}", x ));
					new_oby=float.Parse(string.Format("{0:F3}", y ));
				}

				if(toDrag.tag=="ramka" && ramka_draw)
				{
					MonoBehaviour.print("FFFFFFF"+new_obx);
					toDrag.position=new Vector3(new_obx,new_oby,Centr.transform.position.z);

					// Each handle keeps the opposite edge or corner fixed and treats sav_Centr as
					// the frame's centre. Example for handle 2: sav_Centr (0,0), width 4, height
					// 2, scale (1,1), dragged to (3,2). new_wight is 3-(-2)=5 and new_height is
					// 2-(-1)=3, so the scale becomes (1.25,1.5) and the centre (0.5,0.5). Dragging
					// past the fixed edge gives a negative size and a negative scale. A saved size
					// of zero makes the ratio divide by zero.
					if(toDrag.name=="SizePoint 0")
					{
						float new_wight=-(new_obx-(sav_Centr.x+sav_wight*0.5f));
						float new_height=(new_oby-(sav_Centr.y-sav_height*0.5f));
						Centr.transform.localScale= new Vector3(sav_centr_scale.x*(new_wight/sav_wight) , sav_centr_scale.y*(new_height/sav_height) , 1);
						Centr.transform.localPosition=new Vector3(sav_Centr.x + sav_wight*0.5f - (0.5f*new_wight),sav_Centr.y - sav_height*0.5f + (0.5f*new_height), Centr.transform.localPosition.z);
					}
					// Middle handles 1, 3, 5 and 7 change only one axis and keep the other scale
					// and position coordinate.
					if(toDrag.name=="SizePoint 1")
					{
						float new_height=(new_oby-(sav_Centr.y-sav_height*0.5f));
						print("ddd  "+new_height+"  ww  " +sav_wight +"22d "+new_height);
						Centr.transform.localScale= new Vector3(sav_centr_scale.x , sav_centr_scale.y*(new_height/sav_height) , 1);
						Centr.transform.localPosition=new Vector3(Centr.transform.localPosition.x,sav_Centr.y - sav_height*0.5f + (0.5f*new_height), Centr.transform.localPosition.z);
					}
					if(toDrag.name=="SizePoint 2")
					{

						float new_wight=new_obx-(sav_Centr.x-sav_wight*0.5f);
						float new_height=(new_oby-(sav_Centr.y-sav_height*0.5f));
						Centr.transform.localScale= new Vector3(sav_centr_scale.x*(new_wight/sav_wight) , sav_centr_scale.y*(new_height/sav_height) , 1);
						Centr.transform.localPosition=new Vector3(sav_Centr.x - sav_wight*0.5f + (0.5f*new_wight),sav_Centr.y - sav_height*0.5f + (0.5f*new_height), Centr.transform.localPosition.z);
					}
					if(toDrag.name=="SizePoint 3")
					{
						float new_wight=(new_obx-(sav_Centr.x-sav_wight*0.5f));
						print("ddd  "+new_wight+"  ww  " +sav_wight +"22d "+new_wight);

						Centr.transform.localScale= new Vector3(sav_centr_scale.x*(new_wight/sav_wight) , sav_centr_scale.y , 1);
						Centr.transform.localPosition=new Vector3(sav_Centr.x - sav_wight*0.5f + (0.5f*new_wight),Centr.transform.localPosition.y, Centr.transform.localPosition.z);
					}
					if(toDrag.name=="SizePoint 4")
					{
						float new_wight=(new_obx-(sav_Centr.x-sav_wight*0.5f));
						float new_height=-(new_oby-(sav_Centr.y+sav_height*0.5f));
						Centr.transform.localScale= new Vector3(sav_centr_scale.x*(new_wight/sav_wight) , sav_centr_scale.y*(new_height/sav_height) , 1);
						Centr.transform.localPosition=new Vector3(sav_Centr.x - sav_wight*0.5f + (0.5f*new_wight),sav_Centr.y + sav_height*0.5f - (0.5f*new_height), Centr.transform.localPosition.z);
					}
					if(toDrag.name=="SizePoint 5")
					{
						float new_height=-(new_oby-(sav_Centr.y+sav_height*0.5f));
						print("ddd  "+new_height+"  ww  " +sav_wight +"22d "+new_height);
						Centr.transform.localScale= new Vector3(sav_centr_scale.x , sav_centr_scale.y*(new_height/sav_height) , 1);
						Centr.transform.localPosition=new Vector3(Centr.transform.localPosition.x,sav_Centr.y + sav_height*0.5f - (0.5f*new_height), Centr.transform.localPosition.z);
					}
					if(toDrag.name=="SizePoint 6")
					{
						float new_wight=-(new_obx-(sav_Centr.x+sav_wight*0.5f));
						float new_height=-(new_oby-(sav_Centr.y+sav_height*0.5f));
						Centr.transform.localScale= new Vector3(sav_centr_scale.x*(new_wight/sav_wight) , sav_centr_scale.y*(new_height/sav_height) , 1);
						Centr.transform.localPosition=new Vector3(sav_Centr.x + sav_wight*0.5f - (0.5f*new_wight),sav_Centr.y + sav_height*0.5f - (0.5f*new_height), Centr.transform.localPosition.z);
					}
					if(toDrag.name=="SizePoint 7")
					{
						float new_wight=-(new_obx-(sav_Centr.x+sav_wight*0.5f));
						print("ddd  "+new_wight+"  ww  " +sav_wight +"22d "+new_wight);
						Centr.transform.localScale= new Vector3(sav_centr_scale.x*(new_wight/sav_wight) , sav_centr_scale.y , 1);
						Centr.transform.localPosition=new Vector3(sav_Centr.x + sav_wight*0.5f - (0.5f*new_wight),Centr.transform.localPosition.y, Centr.transform.localPosition.z);
					}

					// Redraws the frame and handles around the rescaled selection.
					Update_ramka();
				}

				if(toDrag.tag=="drag" && !ramka_draw)
				{
					if(reset)
					{
						// Only realigns offset on the first event after a reset, so the selection
						// does not jump.
						if(offset!=Centr.transform.position-v3cop){offset=Centr.transform.position-v3cop;reset=false;}
					}else
					{
						if(GB.Grid_on)
						{
							Centr.transform.position = new Vector3( new_obx,new_oby,Centr.transform.position.z);
							// GetUgol runs after Centr has been placed on a grid point, so sdviggu
							// is the corner's distance from its nearest grid line. Subtracting it
							// on every event puts the selection's top-left corner, not Centr, on
							// the grid, as long as the colliders move with Centr. Example: Grid 1
							// and corner x 2.3 give sdviggu 0.3, so a snapped x of 5 becomes 4.7.
							if(!get_sdvig) {
								GetUgol();
								get_sdvig=true;
							}

							float sdviggu=end_ugol.x-GB.Grid * Mathf.Round(end_ugol.x/GB.Grid);
							float sdviggu2=end_ugol.y-GB.Grid * Mathf.Round(end_ugol.y/GB.Grid);
							print("xxx "+sdviggu+"st   "+sdviggu2+"  end "+sdviggu2);

							Centr.transform.position = new Vector3(( (float) System.Math.Round (new_obx-sdviggu, 3)),( (float) System.Math.Round (new_oby-sdviggu2, 3)),( (float) System.Math.Round (Centr.transform.position.z, 3)));
						}
						else{
							Centr.transform.position = new Vector3(( (float) System.Math.Round (new_obx, 3)),( (float) System.Math.Round (new_oby, 3)),( (float) System.Math.Round (Centr.transform.position.z, 3)));
						}
					}

					foreach(RageSpline rs in Draw_my.object_sel)
					{
						// Objects named "w" redraw their own second LineRenderer through o1 and
						// o2. With o1 unset, the line starts at the object itself.
						if(rs.name!="w")
						{
							if(rs.SwSpine.Count>0)
							{
								Update_line_switch(rs);
							}
						}else
						{
							LineRenderer[] lines=rs.GetComponentsInChildren<LineRenderer>();
							if(rs.o1!=0)
							{
								lines[1].SetPosition(0, Draw_my.all_object[rs.o1].transform.position);
							}else{
								lines[1].SetPosition(0, rs.transform.position);
							}
							lines[1].SetPosition(1, rs.transform.position);
							if(rs.o2!=0)
							{
								lines[1].SetPosition(2, Draw_my.all_object[rs.o2].transform.position);
							}else{
								lines[1].SetPosition(2, rs.transform.position);
							}

							if(rs.o1!=0 & rs.o2==0)
							{
								lines[1].SetPosition(0, rs.transform.position);
								lines[1].SetPosition(1, rs.transform.position);
								lines[1].SetPosition(2, Draw_my.all_object[rs.o1].transform.position);
							}
						}
					}
				}
				if(toDrag.tag=="player" || toDrag.tag=="finish")
				{
					// Player and finish objects are always put at z 0.
					toDrag.position=new Vector3(new_obx,new_oby,0);
				}
				if(toDrag.tag=="point")
				{
					toDrag.position=new Vector3(new_obx,new_oby,Centr.transform.position.z);
					// ReCenter and refreshEdit are sent on every move so other components track
					// the moved edit point.
					SendMessage("ReCenter");
					SendMessage("refreshEdit",toDrag);

					foreach(RageSpline rs in Draw_my.object_sel)
					{
						if(rs.SwSpine.Count>0)
						{
							Update_line_switch(rs);
						}
					}
				}



				if(toDrag.tag=="point22")
				{
					toDrag.position=new Vector3(new_obx,new_oby,Centr.transform.position.z);

					// Marker index comes from the name without "ob", for example "ob3" gives 3.
					// GB.vert stores the marker's offset from GB.Rage.
					marker_index=Int32.Parse(toDrag.name.Replace("ob",string.Empty));

					GB.vert[marker_index]=GB.pointMarker[marker_index].transform.position-GB.Rage.transform.position;

					LineRenderer contLine = GB.pointMarker[marker_index].GetComponent<LineRenderer>();
					if(contLine){contLine.SetPosition(0,GB.pointMarker[marker_index].transform.position);}
					SendMessage("select_object",GB.Rage.gameObject);

					// Updates the end of the next marker's line, wrapping to marker 0 for the last
					// one, so the outline stays a closed loop.
					if(GB.pointMarker.Count>marker_index+1)
					{
						LineRenderer contLine0 = GB.pointMarker[marker_index+1].GetComponent<LineRenderer>();
						if(contLine0){contLine0.SetPosition(1,GB.pointMarker[marker_index].transform.position);}
					}else{
						LineRenderer contLine0 = GB.pointMarker[0].GetComponent<LineRenderer>();
						if(contLine0){contLine0.SetPosition(1,GB.pointMarker[marker_index].transform.position);}
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears every per-gesture flag, including get_sdvig so the next grid drag recomputes the
	/// corner. A release over GUI leaves them set.
	/// </summary>
	public void OnFingerUp (LeanFinger finger)
	{
		if (!finger.IsOverGui)
		{
			dragging = false;
			ramka_draw=false;
			reset=false;
			get_sdvig=false;
		}
	}

	void Update()
	{
		// While handles exist, this keeps frame line widths and handle sizes matched to the camera
		// scale on every frame and puts the frame lines on the "select" sorting layer; the loop of
		// 8 relies on handles being created in batches of eight.
		if(SizePoint.Count>0)
		{
			for(int i=0;i<4;i++)
			{
				LineRenderer lr=Ramka[i].GetComponent<LineRenderer>();
				lr.widthMultiplier = Draw_my.line_size*Camera.allCameras[0].transform.localScale.x;
				lr.startWidth=Draw_my.line_size*Camera.allCameras[0].transform.localScale.x;
				lr.endWidth=Draw_my.line_size*Camera.allCameras[0].transform.localScale.x;
				lr.sortingLayerName="select";
			}

			for(int i=0;i<8;i++)
			{
				SizePoint[i].transform.localScale = new Vector3(Draw_my.point_size*MainCamera.transform.localScale.x, Draw_my.point_size*MainCamera.transform.localScale.x, 1f);
			}}
	}
}
