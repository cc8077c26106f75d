using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using Lean;

public class Drag : MonoBehaviour
{
	private float dist;
	public static bool dragging = false;
	public bool ramka_draw;
	public static Vector3 offset;
	private Transform toDrag;
	public float sav_wight;
	public float sav_height;
	public Vector3 sav_centr_scale;
	public Vector3 sav_Centr;
	private int obj_name;
	public Camera MainCamera;
	private Vector3 v3, v3cop, pos;
	private RaycastHit hit;
	public static bool reset;
	private bool get_sdvig;
	private Vector3 sav_pos;
	public GameObject Centr;
	private Vector3 mousePos;
	private bool end_find;
	public GameObject[] Ramka;
	private float wight_ramk, height_ramk;
	private Vector3 end_ugol;
	private int tap_obj, obj_id;
	private float new_obx;
	private float new_oby;
	private List<GameObject> SizePoint = new List<GameObject>();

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


	void OnMouseUp()
	{
		dragging = false;
		Debug.Log("Heress");
	}

	RaycastHit2D GetObjectTap(RaycastHit2D[] hits) {
		RaycastHit2D objHit = hits[0];
		int max_order = 0;
		float min_depth = 999f;
		foreach(RaycastHit2D hit in hits) {
			if(!end_find)
			{
				RageSpline conus = hit.collider.GetComponent<RageSpline>();
				if(conus!=null)
				{
					Renderer meredis=conus.GetComponent<Renderer>();
					if(hit.collider.transform.position.z<=min_depth && meredis.sortingOrder>max_order ){
						max_order=meredis.sortingOrder;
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

	void GetUgol()
	{
		float x1=0;
		float y1=0;
		float x2=0;
		float y2=0;
		int an=0;

		foreach(RageSpline joint in Draw_my.object_sel) {

			PolygonCollider2D collider = joint.gameObject.GetComponent<PolygonCollider2D>();

			if(an==0)
			{
				x1=collider.bounds.min.x;
				y1=collider.bounds.max.y;
				an=1;
				print("xx1  "+x1+"yy1 "+y1);
			}

			if(collider.bounds.min.x<x1)
			{x1=collider.bounds.min.x;}
			if(collider.bounds.max.y>y1)
			{y1=collider.bounds.max.y;}

		}
		an=0;
		end_ugol=new Vector3(x1,y1,0);
		print("xx  "+x1+"yy "+y1);
	}

	void Update_line_switch(RageSpline joint)
	{
		int i=0;
		foreach(RageSpline sui in joint.SwSpine)
		{
			LineRenderer lrr;
			LineRenderer[] lre=sui.GetComponentsInChildren<LineRenderer>();
			if(lre.Length>1)
			{lrr=lre[1];}else{lrr=lre[0];}


			if(sui.o1!=0)
			{
				lrr.SetPosition(0, Draw_my.all_object[sui.o1].transform.position);
			}
			lrr.SetPosition(1, sui.transform.position);
			if(sui.o2!=0)
			{
				lrr.SetPosition(2, Draw_my.all_object[sui.o2].transform.position);
			}else{
				lrr.SetPosition(2, sui.transform.position);
			}

			if(sui.o1!=0 & sui.o2==0)
			{
				lrr.SetPosition(0, sui.transform.position);
				lrr.SetPosition(1, sui.transform.position);
				lrr.SetPosition(2, Draw_my.all_object[sui.o1].transform.position);
			}
			i++;
		}
	}

	void Update_ramka()
	{
		float xx=0;
		float yy=0;
		float x2=0;
		float y2=0;

		foreach(RageSpline joint in Draw_my.object_sel) {

			PolygonCollider2D collider = joint.gameObject.GetComponent<PolygonCollider2D>();

			if(collider.bounds.min.x-Centr.transform.position.x<xx)
			{xx=collider.bounds.min.x-Centr.transform.position.x;}
			if(collider.bounds.max.x-Centr.transform.position.x>x2)
			{x2=collider.bounds.max.x-Centr.transform.position.x;}
			if(collider.bounds.min.y-Centr.transform.position.y<yy)
			{yy=collider.bounds.min.y-Centr.transform.position.y;}
			if(collider.bounds.max.y-Centr.transform.position.y>y2)
			{y2=collider.bounds.max.y-Centr.transform.position.y;}

			if(joint.SwSpine.Count>0)
			{
				Update_line_switch(joint);
			}
		}

		float sr2=((xx+Centr.transform.position.x)+(x2+Centr.transform.position.x))*0.5f;
		float sr=((yy+Centr.transform.position.y)+(y2+Centr.transform.position.y))*0.5f;




		Ramka[0].transform.position=new Vector3(sr2,Centr.transform.position.y+y2, Centr.transform.position.z);
		Ramka[0].transform.localScale= new Vector3(x2-xx, 1 , 1);
		Ramka[0].SetActive(true);

		Ramka[1].transform.position=new Vector3(sr2,Centr.transform.position.y+yy, Centr.transform.position.z);
		Ramka[1].transform.localScale= new Vector3(x2-xx, 1 , 1);
		Ramka[1].SetActive(true);

		Ramka[2].transform.position=new Vector3(Centr.transform.position.x+xx, sr, Centr.transform.position.z);
		Ramka[2].transform.localScale= new Vector3(1, y2-yy , 1);
		Ramka[2].SetActive(true);

		Ramka[3].transform.position=new Vector3(Centr.transform.position.x+x2,sr, Centr.transform.position.z);
		Ramka[3].transform.localScale= new Vector3(1, y2-yy , 1);
		Ramka[3].SetActive(true);

		for(int i=0;i<4;i++)
		{
			LineRenderer lr=Ramka[i].GetComponent<LineRenderer>();
			lr.widthMultiplier = Draw_my.line_size*Camera.allCameras[0].transform.localScale.x;
			lr.startWidth=Draw_my.line_size*Camera.allCameras[0].transform.localScale.x;
			lr.endWidth=Draw_my.line_size*Camera.allCameras[0].transform.localScale.x;
		}

		wight_ramk=x2-xx;
		height_ramk=y2-yy;

		print("RAZMER "+(x2-xx) +"count "+Draw_my.object_sel.Count);

		if(GB.tool=="scale")
		{

			GameObject pre_size = (GameObject)Resources.Load("Sprites/SizePoint", typeof(GameObject));

			if(SizePoint.Count==0)
			{
				for(int i=0;i<8;i++)
				{
					GameObject instance2 = (GameObject)Instantiate(pre_size, new Vector3(0,0,0), pre_size.transform.localRotation);
					instance2.name = "SizePoint "+i;
					SizePoint.Add(instance2);
				}
			}

			SizePoint[0].transform.position=new Vector3(Centr.transform.position.x+xx,Centr.transform.position.y+y2,Centr.transform.position.z);
			SizePoint[1].transform.position=new Vector3(sr2,Centr.transform.position.y+y2,Centr.transform.position.z);
			SizePoint[2].transform.position=new Vector3(Centr.transform.position.x+x2,Centr.transform.position.y+y2,Centr.transform.position.z);
			SizePoint[3].transform.position=new Vector3(Centr.transform.position.x+x2,sr,Centr.transform.position.z);
			SizePoint[4].transform.position=new Vector3(Centr.transform.position.x+x2,Centr.transform.position.y+yy,Centr.transform.position.z);
			SizePoint[5].transform.position=new Vector3(sr2,Centr.transform.position.y+yy,Centr.transform.position.z);
			SizePoint[6].transform.position=new Vector3(Centr.transform.position.x+xx,Centr.transform.position.y+yy,Centr.transform.position.z);
			SizePoint[7].transform.position=new Vector3(Centr.transform.position.x+xx,sr,Centr.transform.position.z);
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
		SendMessage("reset_centr");
	}

	void reset_tap()
	{tap_obj=0;}

	public void OnFingerTap (LeanFinger finger)
	{
		if (!finger.IsOverGui)
		{

			Ray myRay = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1f));
			var hit2d_11 =  Physics2D.GetRayIntersection(myRay);

			RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(myRay);
			if(hits != null && hits.Length > 0) {
				hit2d_11 = GetObjectTap(hits);
			}

			if(hit2d_11.collider!=null)
			{

				if(tap_obj==0)
				{obj_id=hit2d_11.collider.GetInstanceID();}
				if(obj_id==hit2d_11.collider.GetInstanceID() )
				{tap_obj++;}else{obj_id=0;}

				Invoke("reset_tap",0.3f);

				if(tap_obj==2 && obj_id==hit2d_11.collider.GetInstanceID() && hit2d_11.collider.name.Contains("Point"))
				{
					int myInt = Int32.Parse(System.Text.RegularExpressions.Regex.Replace(hit2d_11.collider.name, "[^0-9]", string.Empty));


					if(GB.Rage.GetInControlPositionWorldSpace(myInt).x==hit2d_11.collider.transform.position.x)
					{
						GB.Rage.SetInControlPositionWorldSpace(myInt, new Vector3(hit2d_11.collider.transform.position.x-1,hit2d_11.collider.transform.position.y,hit2d_11.collider.transform.position.z));

						GB.Rage.SetOutControlPositionWorldSpace(myInt, new Vector3(hit2d_11.collider.transform.position.x+1,hit2d_11.collider.transform.position.y,hit2d_11.collider.transform.position.z));

						RageSplineGo.ToPoint(GB.Rage, myInt);
						GameObject.Find("HandleIn "+myInt).GetComponent<RageSpline>().Visible=true;
						GameObject.Find("HandleOut "+myInt).GetComponent<RageSpline>().Visible=true;

						GameObject.Find("HandleIn "+myInt).GetComponent<PolygonCollider2D>().enabled=true;
						GameObject.Find("HandleOut "+myInt).GetComponent<PolygonCollider2D>().enabled=true;

						hit2d_11.collider.GetComponent<RageSpline>().VertexDensity=5;
						hit2d_11.collider.GetComponent<RageSpline>().RefreshMesh();



					}else{

						GB.Rage.SetInControlPositionWorldSpace(myInt, hit2d_11.collider.transform.position);

						GB.Rage.SetOutControlPositionWorldSpace(myInt, hit2d_11.collider.transform.position);

						GameObject.Find("HandleIn "+myInt).GetComponent<RageSpline>().Visible=false;
						GameObject.Find("HandleOut "+myInt).GetComponent<RageSpline>().Visible=false;
						GameObject.Find("HandleIn "+myInt).GetComponent<PolygonCollider2D>().enabled=false;
						GameObject.Find("HandleOut "+myInt).GetComponent<PolygonCollider2D>().enabled=false;

						hit2d_11.collider.GetComponent<RageSpline>().VertexDensity=1;
						hit2d_11.collider.GetComponent<RageSpline>().RefreshMesh();
					}


					SendMessage("refreshEdit",hit2d_11.collider.transform);
				}



				if(tap_obj==2 && obj_id==hit2d_11.collider.GetInstanceID() && hit2d_11.collider.name.Contains("Handle"))
				{
					int myInt = Int32.Parse(System.Text.RegularExpressions.Regex.Replace(hit2d_11.collider.name, "[^0-9]", string.Empty));
					GB.Rage.SetNatural(myInt, !GB.Rage.GetNatural(myInt));
					if(GameObject.Find("HandleIn "+myInt).GetComponent<RageSpline>().VertexDensity==1)
					{

						GameObject.Find("HandleIn "+myInt).GetComponent<RageSpline>().VertexDensity=5;
						GameObject.Find("HandleIn "+myInt).GetComponent<RageSpline>().RefreshMesh();
						GameObject.Find("HandleOut "+myInt).GetComponent<RageSpline>().VertexDensity=5;
						GameObject.Find("HandleOut "+myInt).GetComponent<RageSpline>().RefreshMesh();
					}
					else{

						GameObject.Find("HandleIn "+myInt).GetComponent<RageSpline>().VertexDensity=1;
						GameObject.Find("HandleIn "+myInt).GetComponent<RageSpline>().RefreshMesh();
						GameObject.Find("HandleOut "+myInt).GetComponent<RageSpline>().VertexDensity=1;
						GameObject.Find("HandleOut "+myInt).GetComponent<RageSpline>().RefreshMesh();
						GB.Rage.RefreshMeshInEditor(true, true, false);
					}
					SendMessage("refreshEdit",hit2d_11.collider.transform);
				}

			}
		}
	}
	public void OnFingerDown (LeanFinger finger)
	{
		if (!finger.IsOverGui)
		{
			Ray myRay = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
			var hit2d_11 =  Physics2D.GetRayIntersection(myRay);

			RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(myRay);
			if(hits != null && hits.Length > 0) {
				hit2d_11 = GetObjectTap(hits);
			}

			if(hit2d_11.collider!=null)
			{
				if(hit2d_11.collider.tag=="drag" && Draw_my.AddPoint==0)
				{


					RageSpline munc=hit2d_11.collider.GetComponent<RageSpline>();

					toDrag = hit2d_11.transform;
					dist = hit2d_11.transform.position.z - Camera.main.transform.position.z;
					v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
					v3 = Camera.main.ScreenToWorldPoint(v3);
					offset = Centr.transform.position - v3;

					if(hit2d_11.collider.transform.parent.name!="Centr") {reset=true;v3cop=v3;}

					if(Draw_my.object_sel.Count==0 && hit2d_11.transform.position==Centr.transform.position)
					{reset=false;}

                    if (munc.locked == 0 && GB.Depth == munc.layer)
                    {
						dragging = true;
					}
				}

				if(hit2d_11.collider.tag =="ramka" && Draw_my.AddPoint==1)
				{
					toDrag = hit2d_11.transform;
					dist = hit2d_11.transform.position.z - Camera.main.transform.position.z;
					v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
					v3 = Camera.main.ScreenToWorldPoint(v3);
					offset = toDrag.position - v3;
					ramka_draw=true;
					sav_Centr=Centr.transform.localPosition;
					sav_wight=wight_ramk;
					sav_height=height_ramk;
					sav_centr_scale=Centr.transform.localScale;
					MonoBehaviour.print("BBEGAN RAMKA"+sav_wight);
				}
				if(hit2d_11.collider.tag =="player" && Draw_my.AddPoint==0)
				{

					toDrag = hit2d_11.transform;
					dist = hit2d_11.transform.position.z - Camera.main.transform.position.z;
					v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
					v3 = Camera.main.ScreenToWorldPoint(v3);
					offset = toDrag.position - v3;
					dragging = true;
				}
				if(hit2d_11.collider.tag =="finish" && Draw_my.AddPoint==0)
				{
					toDrag = hit2d_11.transform;
					dist = hit2d_11.transform.position.z - Camera.main.transform.position.z;
					v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
					v3 = Camera.main.ScreenToWorldPoint(v3);
					offset = toDrag.position - v3;
					dragging = true;
				}

				if(hit2d_11.collider.tag =="point" && Draw_my.AddPoint==1)
				{

					toDrag = hit2d_11.transform;
					dist = hit2d_11.transform.position.z - Camera.main.transform.position.z;
					v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
					v3 = Camera.main.ScreenToWorldPoint(v3);
					offset = toDrag.position - v3;
					dragging = true;
					MonoBehaviour.print("beg point");

					if(hit2d_11.collider.name.Contains("Point"))
					{SendMessage("SelectPoint",hit2d_11.collider.gameObject);}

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

				if(GB.Grid_on)
				{
					float d=v3.x + offset.x;
					float d2=v3.y + offset.y;

					new_obx=GB.Grid * Mathf.Round(d/GB.Grid);
					new_oby=GB.Grid * Mathf.Round(d2/GB.Grid);
				}
				else
				{
					float d=v3.x + offset.x;
					float d2=v3.y + offset.y;
					new_obx=float.Parse(string.Format("{0:F3}", d ));
					new_oby=float.Parse(string.Format("{0:F3}", d2 ));
				}

				if(toDrag.tag=="ramka" && ramka_draw)
				{
					MonoBehaviour.print("FFFFFFF"+new_obx);
					toDrag.position=new Vector3(new_obx,new_oby,Centr.transform.position.z);

					if(toDrag.name=="SizePoint 0")
					{
						float new_wight=-(new_obx-(sav_Centr.x+sav_wight*0.5f));
						float new_height=(new_oby-(sav_Centr.y-sav_height*0.5f));
						Centr.transform.localScale= new Vector3(sav_centr_scale.x*(new_wight/sav_wight) , sav_centr_scale.y*(new_height/sav_height) , 1);
						Centr.transform.localPosition=new Vector3(sav_Centr.x + sav_wight*0.5f - (0.5f*new_wight),sav_Centr.y - sav_height*0.5f + (0.5f*new_height), Centr.transform.localPosition.z);
					}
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

					Update_ramka();
				}

				if(toDrag.tag=="drag" && !ramka_draw)
				{
					if(reset)
					{
						if(offset!=Centr.transform.position-v3cop){offset=Centr.transform.position-v3cop;reset=false;}
					}else
					{
						if(GB.Grid_on)
						{
							Centr.transform.position = new Vector3( new_obx,new_oby,Centr.transform.position.z);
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

					foreach(RageSpline joint in Draw_my.object_sel)
					{
						if(joint.name!="w")
						{
							if(joint.SwSpine.Count>0)
							{
								Update_line_switch(joint);
							}
						}else
						{
							LineRenderer[] tr=joint.GetComponentsInChildren<LineRenderer>();
							if(joint.o1!=0)
							{
								tr[1].SetPosition(0, Draw_my.all_object[joint.o1].transform.position);
							}else{
								tr[1].SetPosition(0, joint.transform.position);
							}
							tr[1].SetPosition(1, joint.transform.position);
							if(joint.o2!=0)
							{
								tr[1].SetPosition(2, Draw_my.all_object[joint.o2].transform.position);
							}else{
								tr[1].SetPosition(2, joint.transform.position);
							}

							if(joint.o1!=0 & joint.o2==0)
							{
								tr[1].SetPosition(0, joint.transform.position);
								tr[1].SetPosition(1, joint.transform.position);
								tr[1].SetPosition(2, Draw_my.all_object[joint.o1].transform.position);
							}
						}
					}
				}
				if(toDrag.tag=="player" || toDrag.tag=="finish")
				{
					toDrag.position=new Vector3(new_obx,new_oby,0);
				}
				if(toDrag.tag=="point")
				{
					toDrag.position=new Vector3(new_obx,new_oby,Centr.transform.position.z);
					SendMessage("ReCenter");
					SendMessage("refreshEdit",toDrag);

					foreach(RageSpline joint in Draw_my.object_sel)
					{
						if(joint.SwSpine.Count>0)
						{
							Update_line_switch(joint);
						}
					}
				}



				if(toDrag.tag=="point22")
				{
					toDrag.position=new Vector3(new_obx,new_oby,Centr.transform.position.z);

					obj_name=Int32.Parse(toDrag.name.Replace("ob",string.Empty));

					GB.vert[obj_name]=GB.pointMarker[obj_name].transform.position-GB.Rage.transform.position;

					LineRenderer contLine = GB.pointMarker[obj_name].GetComponent<LineRenderer>();
					if(contLine){contLine.SetPosition(0,GB.pointMarker[obj_name].transform.position);}
					SendMessage("select_object",GB.Rage.gameObject);

					if(GB.pointMarker.Count>obj_name+1)
					{
						LineRenderer contLine0 = GB.pointMarker[obj_name+1].GetComponent<LineRenderer>();
						if(contLine0){contLine0.SetPosition(1,GB.pointMarker[obj_name].transform.position);}
					}else{
						LineRenderer contLine0 = GB.pointMarker[0].GetComponent<LineRenderer>();
						if(contLine0){contLine0.SetPosition(1,GB.pointMarker[obj_name].transform.position);}
					}
				}
			}
		}
	}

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
