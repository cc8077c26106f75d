/*
 * Turns LeanTouch finger events into editor actions, chosen by GB.tool. A press resets
 * drawingLine, stores which finger it was in fingersCount, schedules the tap-to-create methods and
 * records the starting angle or size for rotating and scaling. The first drag event, while drag is
 * 0, decides whether to start a shape, a selection box or nothing; while Draw is 1, every drag
 * event reshapes the new object through an update method. A tap handles colour picking, double-tap
 * editing, inserting or appending vertices and clearing the selection, and all of these share
 * count, AddPoint, CreateObj, Draw, drag, tap_obj, GB.Rage and object_sel.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;
using System;
using System.Collections.Generic;

public partial class Draw_my : MonoBehaviour
{
	/// <summary>
	/// Writes the on-screen keyboard's text into the TextMesh of the text object being edited, then
	/// leaves edit mode the same way closed_edit_text does.
	/// </summary>
	public void enter_edit_text(){
		textEditSel.GetComponentInChildren<UnityEngine.TextMesh>().text = KeyboardText.text;
		AddPoint = 0;
        KeyboardTextGroup.SetActive(false);
		gameObject.GetComponent<RapidBlurEffect>().enabled = false;
	}
	
	/// <summary>
	/// Leaves text editing without changing the text: AddPoint goes back to 0, the keyboard is
	/// hidden and the blur on this object is turned off.
	/// </summary>
	public void closed_edit_text(){
		AddPoint = 0;
        KeyboardTextGroup.SetActive(false);
		gameObject.GetComponent<RapidBlurEffect>().enabled = false;
	}
	public void OnFingerTap(LeanFinger finger)
    {
		// ScreenPointToRay uses only x and y, so the 100 on z has no effect. Every collider the
		// ray crosses is passed to GetObjectTap, and its choice replaces the first hit.
		Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 100f));
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
		RaycastHit2D[] hitsAll = Physics2D.GetRayIntersectionAll(ray);
		if (hitsAll != null && hitsAll.Length > 0) {
            hit = GetObjectTap(hitsAll);
        }
		// fingersCount is the finger index stored by the last press that was not over the GUI, and
		// 0 is the first finger.
		if (hit.collider != null && !finger.IsOverGui && fingersCount == 0 && GB.tool == "pipet"){
			pick_object_color(hit.collider.GetComponent<RageSpline>());
		}
		if (hit.collider != null && !finger.IsOverGui && fingersCount == 0) {
			if (GB.tool == "select box" || GB.tool == "select" || GB.tool == "polygon" || GB.tool == "box" || GB.tool == "line") {
				// A tap on an object already in edit mode counts toward a double tap, and
				// reset_tap is due 0.3 s later. A second tap before then closes editing through
				// endObject if the spline is unlocked.
				if (hit.collider.name == "p_edit" || hit.collider.name == "b_edit" || hit.collider.name == "c_edit" || hit.collider.name == "l_edit") {
					tap_obj++;
					Invoke("reset_tap",0.3f);
					RageSpline rs = hit.collider.GetComponent<RageSpline>();
					if (!finger.IsOverGui && tap_obj == 2 && rs.locked == 0) {
						endObject(hit.collider.gameObject);
                    }
                }
				else if (AddPoint == 0) {
					// если выбран объект
					if (hit.collider.name == "p" || hit.collider.name == "b" || hit.collider.name == "t" || hit.collider.name == "l" || hit.collider.name == "c" || hit.collider.name == "s" || hit.collider.name == "w") {
						// The | here evaluates both sides and gives the same result as ||.
						// Example: a tap on A finds tap_obj 0, so obj_id becomes A and tap_obj
						// becomes 1; tapping A again before reset_tap makes tap_obj 2. A tap on B
						// in between sets obj_id to 0, so the pair no longer matches.
						if (GB.tool == "select" | GB.tool == "select box") {
							RageSpline rs = hit.collider.GetComponent<RageSpline>();
							draw_line = true;
							select_object(hit.collider.gameObject);
							if (tap_obj == 0) {
								obj_id = hit.collider.GetInstanceID();
							}
							if (obj_id == hit.collider.GetInstanceID()) {
								tap_obj ++;
							}
							else {
								obj_id = 0;
							}
							Invoke("reset_tap",0.3f);
							// A double tap opens editing unless the object is named s. If the
							// object is on the current layer, unlocked and ungrouped, AddPoint
							// becomes 1 and the object opens under its edit name, or in the text
							// editor for t.
							if (!finger.IsOverGui && tap_obj == 2 && obj_id == hit.collider.GetInstanceID() & hit.collider.name != "s") {
								if (GB.Depth == rs.layer && rs.locked == 0 && rs.group == 0) {
									obj_id = 0;
									boxColliderObj = hit.collider.gameObject;
									AddPoint = 1;
									if (hit.collider.name == "p"){
									edit_obj("p_edit");	
									}
									if (hit.collider.name == "b"){
									edit_obj("b_edit");	
									}
									if (hit.collider.name == "c"){
									edit_obj("c_edit");	
									}
									if (hit.collider.name == "l"){
									edit_obj("l_edit");	
									}
									if (hit.collider.name == "t"){
									edit_text(boxColliderObj);									
									}
								}
								else {
									// Otherwise the editor moves to the object's layer: GB.Depth,
									// the depth slider and its label (shown with no decimals)
									// change, and the camera centres on the object at that depth.
									MonoBehaviour.print("other layer");
									rs = hit.collider.GetComponent<RageSpline>();
									GB.Depth = rs.layer;
									text_DEPTH = DEPTH.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
									text_DEPTH[0].text = GB.Depth.ToString("#0");
									DEPTH.value = GB.Depth;
									MainCamera.transform.position = new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y, MainCamera.transform.position.z);
									MainCamera.transform.localPosition = new Vector3(MainCamera.transform.localPosition.x, MainCamera.transform.localPosition.y, GB.Depth);
								}
							}
							// A single tap on an object from another layer drops the selection
							// that select_object has just made.
							if (!finger.IsOverGui && tap_obj == 1 && obj_id == hit.collider.GetInstanceID() && GB.Depth != rs.layer) {
								isSelecting = false;
								cancel_select_object();
								MonoBehaviour.print("отмена выделения");
							}
						}
					}
                }
            }
		}

		if (!finger.IsOverGui) {
		// Vertex insertion. While an edit object is open (AddPoint 1, CreateObj 0), a tap on it
		// with Left Shift held, or with the add point tool, inserts a spline point nearest the
		// tap.
		if (GB.tool == "polygon" || GB.tool == "select" || GB.tool == "add point") {
			if (AddPoint == 1 && CreateObj == 0 && hit.collider != null && hit.collider.name.Contains("edit")) {
				if (Input.GetKey(KeyCode.LeftShift) || GB.tool == "add point") {
					// This local mousePos hides the field of the same name. The tap is projected
					// onto the z = 0 plane and stays at the origin if the ray misses it.
					Vector3 mousePos = new Vector3(0f, 0f, 0f);
					Plane objPlane = new Plane (Vector3.forward, Vector3.zero);
					Ray mouseRay = Camera.main.ScreenPointToRay (Input.mousePosition);
					float rayDistance = 0f;
					if (objPlane.Raycast (mouseRay, out rayDistance)) {
						mousePos = mouseRay.GetPoint (rayDistance);
					}
					Vector3 localMousePos = GB.Rage.transform.InverseTransformPoint(mousePos);
					localMousePos.z = GB.Rage.transform.position.z;
		
					// GetNearestSplinePosition gives a position along the spline, and AddPoint(t)
					// inserts the new point there.
					float t = GB.Rage.GetNearestSplinePosition(localMousePos);
					GB.Rage.AddPoint(t);
					GB.Rage.RefreshMesh ();
					update_line_mes ();
					// Every object tagged point is destroyed before StartObj is sent with 2.
					GameObject[] allPoints = GameObject.FindGameObjectsWithTag ("point");
					foreach (GameObject point in allPoints) {
						GameObject.Destroy (point);
					}
					SendMessage("StartObj",2);
					MonoBehaviour.print("KKKKKKKKKKKKK");
                }
            }
        }
		}
		if (!finger.IsOverGui) {
		if (GB.tool == "polygon" || GB.tool == "line" || GB.tool == "select") {
			// Vertex appending while a polygon or line is being built, with AddPoint and CreateObj
			// both 1. A tap that is not on an existing Point or Handle adds the vertex with index
			// count.
			if (AddPoint == 1 && CreateObj == 1) {
				int create_point = 1;
				if(hit.collider != null){
					if (hit.collider.name.Contains("Point") || hit.collider.name.Contains("Handle")) {
						create_point = 0;
					}
				}
				if (create_point == 1) {
					draw_line = true;
					if (GB.tool == "line") {
						beganLine();
					}
                    else {
						CreatePolygon();
					}
					// The names follow count, so objects with exactly those names must exist;
					// GameObject.Find returns null otherwise and the line throws. The new point's
					// handles are hidden and their colliders disabled, and its marker is drawn at
					// density 1.
					GameObject.Find("HandleIn " + count).GetComponent<RageSpline>().Visible = false;
					GameObject.Find("HandleOut " + count).GetComponent<RageSpline>().Visible = false;
					GameObject.Find("HandleIn " + count).GetComponent<PolygonCollider2D>().enabled = false;
					GameObject.Find("HandleOut " + count).GetComponent<PolygonCollider2D>().enabled = false;
					GameObject.Find("Point " + count).GetComponent<RageSpline>().VertexDensity = 1;
					GameObject.Find("Point " + count).GetComponent<RageSpline>().RefreshMesh();
					// Draw = 0 stops drag events from reshaping, and count moves on to the index
					// of the next vertex.
					Draw = 0;
					count++;
                }
			}
		}
		}
		// A tap on empty space with a select tool and no object open for editing clears the
		// selection.
		if (!finger.IsOverGui && hit.collider == null) {
			if (GB.tool == "select box" || GB.tool == "select") {
				if (AddPoint == 0) {
					isSelecting = false;
					cancel_select_object();
				}
			}
		}
	}
	
	/// <summary>
	/// Drag update for a polygon, where count is the index of the point being placed and its out
	/// handle follows the finger. Example with count 1: point 1's handle moves, the outline gets
	/// positions 0, 1 and 1 again, and Point 1 is scaled to point_size times the camera's x scale.
	/// </summary>
	public void update_polygon(){
		if (count == 0) {
		GB.Rage.SetOutControlPositionWorldSpace(0, new Vector3(mousePos.x, mousePos.y, GB.Depth/2f));
		GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1f);
		// For the first point, the collider also gets a new material with friction 1 and
		// bounciness 0.
		PhysicsMaterial2D pMaterial = new PhysicsMaterial2D();
					            pMaterial.name = "m";
					            pMaterial.friction = 1;
					            pMaterial.bounciness = 0;
					            PolygonCollider2D PolygonCollider = GB.Rage.GetComponent<PolygonCollider2D>();
					            PolygonCollider.sharedMaterial = pMaterial;
		}
		if (count == 1) {
		GB.Rage.SetOutControlPositionWorldSpace(1, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
		GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1f);
		LineRenderer lineRenderer = GB.Rage.gameObject.GetComponent<LineRenderer>();
		lineRenderer.SetPosition(0, GB.Rage.spline.points[0].point);
        lineRenderer.SetPosition(1, GB.Rage.spline.points[1].point);
        lineRenderer.SetPosition(2, GB.Rage.spline.points[1].point);	
		lineRenderer.widthMultiplier = line_size * MainCamera.transform.localScale.x;
		lineRenderer.startWidth = line_size * MainCamera.transform.localScale.x;
        lineRenderer.endWidth = line_size * MainCamera.transform.localScale.x;
		}
		if (count > 1) {
		GB.Rage.SetOutControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
		GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1f);
		}
		// VertexDensity is set to 5 on every call, after the handle has moved.
		GB.Rage.VertexDensity = 5;
		// refreshEdit receives the current point's marker transform; the marker must exist, or
		// Find returns null.
		SendMessage("refreshEdit", GameObject.Find("Point " + count).transform);
	}
	
	/// <summary>
	/// Stretches the box between the drag start and the finger. It waits until both coordinates
	/// differ, so the box never has zero width or height. Example: start (0, 0) and finger (4, 3)
	/// give corners (0, 0), (4, 0), (4, 3) and (0, 3).
	/// </summary>
	public void update_box(){
		if (mousePos.x != start_mousePos.x && mousePos.y != start_mousePos.y) {
			GB.Rage.SetPoint (0, new Vector3 (start_mousePos.x, start_mousePos.y,GB.Depth/2f));
			GB.Rage.SetPoint (1, new Vector3 (mousePos.x, start_mousePos.y,GB.Depth/2f));
			GB.Rage.SetPoint (2, new Vector3 (mousePos.x, mousePos.y,GB.Depth/2f));
			GB.Rage.SetPoint (3, new Vector3 (start_mousePos.x, mousePos.y,GB.Depth/2f));
			GB.Rage.RefreshMeshInEditor (true, true, false);
			select_object(boxColliderObj);
		}
	}

	/// <summary>
	/// Uses the same corner order for the selection box, then redraws its outline at the current
	/// camera scale.
	/// </summary>
	public void update_boxSel(){
		if (mousePos.x != start_mousePos.x && mousePos.y != start_mousePos.y) {
			GB.Rage.SetPoint (0, new Vector3 (start_mousePos.x, start_mousePos.y,GB.Depth/2f));
			GB.Rage.SetPoint (1, new Vector3 (mousePos.x, start_mousePos.y,GB.Depth/2f));
			GB.Rage.SetPoint (2, new Vector3 (mousePos.x, mousePos.y,GB.Depth/2f));
			GB.Rage.SetPoint (3, new Vector3 (start_mousePos.x, mousePos.y,GB.Depth/2f));
			GB.Rage.RefreshMeshInEditor (true, true, false);
			LineRenderer lineRenderer = GB.Rage.gameObject.GetComponent<LineRenderer>();
			update_line(lineRenderer);
			lineRenderer.widthMultiplier = line_size * MainCamera.transform.localScale.x;
			lineRenderer.startWidth = line_size * MainCamera.transform.localScale.x;
        	lineRenderer.endWidth = line_size * MainCamera.transform.localScale.x;
		}
	}
	/// <summary>
	/// Places four points at the midpoints of the sides of the start-to-finger rectangle, each with
	/// an in handle offset 0.275 of the size along that side. Example: start (0, 0) and finger (4,
	/// 2) give halves 2 and 1 and offsets 1.1 and 0.55. The points are (2, 0), (4, 1), (2, 2) and
	/// (0, 1), with in handles (0.9, 0), (4, 0.45), (3.1, 2) and (0, 1.55).
	/// </summary>
	public void update_circle(){
		if (mousePos.x != start_mousePos.x && mousePos.y != start_mousePos.y) {
			float half_x = ((mousePos.x - start_mousePos.x) * 0.5f);
			float half_y = ((mousePos.y - start_mousePos.y) * 0.5f);
			float quart_x = ((mousePos.x - start_mousePos.x) * 0.275f);
			float quart_y = ((mousePos.y - start_mousePos.y) * 0.275f);
			GB.Rage.SetPoint (0, new Vector3 (mousePos.x - half_x, start_mousePos.y,GB.Depth/2f));
			GB.Rage.SetInControlPositionWorldSpace(0, new Vector3(mousePos.x - half_x - quart_x, start_mousePos.y, GB.Rage.gameObject.transform.position.z));
			
			GB.Rage.SetPoint (1, new Vector3 (mousePos.x, mousePos.y - half_y,GB.Depth/2f));
			GB.Rage.SetInControlPositionWorldSpace(1, new Vector3(mousePos.x, mousePos.y - half_y - quart_y, GB.Rage.gameObject.transform.position.z));
			
			GB.Rage.SetPoint (2, new Vector3 (mousePos.x - half_x, mousePos.y,GB.Depth/2f));
			GB.Rage.SetInControlPositionWorldSpace(2, new Vector3(mousePos.x - half_x + quart_x, mousePos.y, GB.Rage.gameObject.transform.position.z));
			
			GB.Rage.SetPoint (3, new Vector3 (start_mousePos.x, mousePos.y - half_y,GB.Depth/2f));
			GB.Rage.SetInControlPositionWorldSpace(3, new Vector3(start_mousePos.x, mousePos.y - half_y + quart_y, GB.Rage.gameObject.transform.position.z));
			GB.Rage.VertexDensity = 5;
			GB.Rage.RefreshMeshInEditor (true, true, false);
			select_object(boxColliderObj);
        }
    }
	
	/// <summary>
	/// Light, text and switch objects are only moved, so that the object sits under the finger at
	/// half the depth.
	/// </summary>
	public void update_light(){
		GB.Rage.transform.position = new Vector3 (mousePos.x, mousePos.y,GB.Depth/2f);
    }
	
	public void update_text(){
		GB.Rage.transform.position = new Vector3 (mousePos.x, mousePos.y,GB.Depth/2f);
    }

	public void update_switch(){
		GB.Rage.transform.position = new Vector3 (mousePos.x, mousePos.y,GB.Depth/2f);
    }
	
	/// <summary>
	/// Drag update for a line: the same steps as update_polygon, without setting VertexDensity.
	/// </summary>
	public void update_line_add(){
		if (count == 0) {
			GB.Rage.SetOutControlPositionWorldSpace (0, new Vector3 (mousePos.x, mousePos.y, GB.Depth/2f));
			GameObject.Find ("Point " + count).transform.localScale = new Vector3 (point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1f);
			PhysicsMaterial2D pMaterial = new PhysicsMaterial2D ();
			pMaterial.name = "m";
			pMaterial.friction = 1;
			pMaterial.bounciness = 0;
			PolygonCollider2D PolygonCollider = GB.Rage.GetComponent<PolygonCollider2D>();
			PolygonCollider.sharedMaterial = pMaterial;
		}
		if (count == 1) {
			GB.Rage.SetOutControlPositionWorldSpace (1, new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
			GameObject.Find ("Point " + count).transform.localScale = new Vector3 (point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1f);
			LineRenderer lineRenderer = GB.Rage.gameObject.GetComponent<LineRenderer>();
			lineRenderer.SetPosition (0, GB.Rage.spline.points [0].point);
			lineRenderer.SetPosition (1, GB.Rage.spline.points [1].point);
			lineRenderer.SetPosition (2, GB.Rage.spline.points [1].point);
			lineRenderer.widthMultiplier = line_size * MainCamera.transform.localScale.x;
			lineRenderer.startWidth = line_size * MainCamera.transform.localScale.x;
			lineRenderer.endWidth = line_size * MainCamera.transform.localScale.x;
		}
		if (count > 1) {
			GB.Rage.SetOutControlPositionWorldSpace (count, new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
			GameObject.Find ("Point " + count).transform.localScale = new Vector3 (point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1f);
		}
		SendMessage ("refreshEdit", GameObject.Find ("Point " + count).transform);
	}
	
	public void OnFingerDrag(LeanFinger finger)
    {
		// drawpoint is always true, so the comparisons with it below reduce to the Contains
		// results.
		bool drawpoint = true;
		Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0f));
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
		RaycastHit2D[] hitsAll = Physics2D.GetRayIntersectionAll(ray);
		if (hitsAll != null && hitsAll.Length > 0) {
            hit = GetObjectTap(hitsAll);
        }
		
		// Box selection is armed only for the first finger, with no object open for editing, no
		// Drag in progress and the select box tool, and only when the position is new to
		// pointsList.
		if (AddPoint == 0 && !finger.IsOverGui && !Drag.dragging && fingersCount == 0 && draw_line == true &&  GB.tool == "select box") {
			if (!pointsList.Contains(mousePos_no_grid)) {
				drawingLine = true;
			}
			MonoBehaviour.print("Draw Line " + drawingLine);
		}

		// Runs once per drag, because drag becomes 1 at the end of the block. Starting on a Point
		// or Handle sets hit_handle, which keeps the drag from creating a new shape or selection
		// box.
		if (drag == 0 && fingersCount == 0 && !finger.IsOverGui && draw_line == true) {
			hit_handle = false;
			if (hit.collider != null) {
				// | binds tighter than &&, so the two tool tests act as one condition.
				if (hit.collider.transform.parent != null && AddPoint == 0 && hit.collider.transform.parent.name != "Centr" && GB.tool == "select" | GB.tool == "select box") {
					select_object(hit.collider.gameObject);
				}
				// == binds tighter than |, so this is true when the name contains Point or Handle.
				if (hit.collider.name.Contains("Point") == drawpoint | hit.collider.name.Contains("Handle") == drawpoint) {
					hit_handle = true;
				}
			}
			if (!hit_handle && GB.tool == "select box" && drawingLine == true) {
				beganBoxSel();
			}
			// With AddPoint 1 the tool decides which shape to start. beganBox, for one, sets Draw
			// to 1, which enables the updates below.
			if (AddPoint == 1 & !hit_handle) {
				if (GB.tool == "polygon") {
					CreatePolygon ();
				}
				if (GB.tool == "box") {
					beganBox();
				}
				if (GB.tool == "circle") {
					beganCircle();
				}
				if (GB.tool == "line") {
					beganLine ();
				}
            }
			drag = 1;
        }
		
        // Once drawingLine is set, the selection box follows the finger on every drag event.
        if(fingersCount == 0 & LeanTouch.Fingers.Count == 1 && GB.tool == "select box" && drawingLine) {
			update_boxSel();
        }
        // долгое зажатие для создания
        if(fingersCount == 0 & LeanTouch.Fingers.Count == 1 & Draw == 1){
            // Only the update for the current tool runs, on every drag event while Draw is 1.
            if(GB.tool == "polygon"){
				update_polygon();
            }
            if(GB.tool == "box"){
				update_box();
            }
            if(GB.tool == "circle"){
				update_circle();
            }
            if(GB.tool == "line"){
				update_line_add();
            }
            if(GB.tool == "light"){
				update_light();
            }
			if(GB.tool == "text"){
				update_text();
            }
			if(GB.tool == "switch object" | GB.tool == "switch camera" | GB.tool == "switch mission" | GB.tool == "switch checkpoint" | GB.tool == "switch weather"){
				update_switch();
            }
		}
		
		// Rotation is the finger's screen angle around Centr minus baseAngle. Example: Centr
		// turned 30° and a press at 90° give baseAngle 60; the finger at 120° sets the rotation to
		// 60°, so Centr turns by as much as the finger moved around it. Each selected object's
		// outline is then redrawn.
		if (!finger.IsOverGui && fingersCount == 0 && GB.tool == "rotate" && draw_line == true) {
			Vector3 pos = Camera.main.WorldToScreenPoint(Centr.transform.position);
			pos = Input.mousePosition - pos;
			float myangle = Mathf.Atan2(pos.y, pos.x)*Mathf.Rad2Deg - baseAngle;
			Centr.transform.localRotation = Quaternion.AngleAxis (myangle, Vector3.forward);

			foreach (RageSpline rs in object_sel) {
			LineRenderer lineRenderer = rs.gameObject.GetComponent<LineRenderer>();
				update_line(lineRenderer);
            }
		}
		// Lasso selection for the select tool. Each new position is added to pointsList and drawn
		// by lineDraw. Objects crossed that are tagged drag, not under Centr, without a
		// LineRenderer and on the current layer join object_sel.
		if (AddPoint == 0 && !finger.IsOverGui && !Drag.dragging && fingersCount == 0 && draw_line == true &&  GB.tool == "select") {
			if (!pointsList.Contains(mousePos_no_grid)) {
				pointsList.Add (mousePos_no_grid);
				lineDraw.positionCount = pointsList.Count;
				lineDraw.SetPosition (pointsList.Count - 1, pointsList [pointsList.Count - 1]);
				lineDraw.widthMultiplier = 0.3f * MainCamera.transform.localScale.x;
				lineDraw.startWidth = 0.3f * MainCamera.transform.localScale.x;
				lineDraw.endWidth = 0.3f * MainCamera.transform.localScale.x;
				lineDraw.sortingLayerName = "select";
			}
			if (hit.collider != null){
				if (hit.collider.tag == "drag" && hit.collider.transform.parent.name != "Centr" && hit.collider.GetComponent<LineRenderer> () == null) {
					RageSpline rs = hit.collider.GetComponent<RageSpline> ();
					if (GB.Depth == rs.layer) {
						object_sel.Add(rs);
						sel_all_objects();
					}
                }
            }
        }
	}
	/// <summary>
	/// Applies the lasso's filter to a single object while drawingLine is set; the object must have
	/// a parent for the first check.
	/// </summary>
	public void select_object_box(GameObject hitray){
			if (hitray.transform.parent.name != "Centr" && hitray.GetComponent<LineRenderer> () == null && drawingLine == true) {
				RageSpline rs = hitray.GetComponent<RageSpline> ();
				if (GB.Depth == rs.layer) {
					object_sel.Add(rs);
					sel_all_objects();
				}
            }
	}
	/// <summary>
	/// Deselects an object already under Centr with a LineRenderer during box selection. The group
	/// is read from the last entry of object_sel, which must not be empty. For a group above 0 that
	/// entry is removed and every member listed in all_group is released; otherwise only hitray is.
	/// </summary>
	public void cancel_object_box(GameObject hitray){
	MonoBehaviour.print("ccc1");
		if (hitray.transform.parent.name == "Centr" && hitray.GetComponent<LineRenderer> () && addbeganBoxSel && drawingLine == true) {
			MonoBehaviour.print("ccc2");
			int gr = object_sel[object_sel.Count - 1].group;
			if(gr > 0){
				object_sel.RemoveAt(object_sel.Count - 1);
				foreach (int g in all_group[gr].g) {
					hitray = all_object[g].gameObject;
					Renderer rend = hitray.GetComponent<Renderer>();
					
					// Objects named s and w go back under Special and all others under Objects.
					// The sibling index is then set to the sorting order, so hierarchy order
					// follows draw order.
					if(hitray.gameObject.name == "s" | hitray.gameObject.name == "w"){
						hitray.gameObject.transform.parent = Special.transform;
						}
						else{
							hitray.gameObject.transform.parent = Objects.transform;
						}
						hitray.transform.SetSiblingIndex(rend.sortingOrder);
					// Destroy takes effect at the end of the frame, and the Centr scale is reset
					// to 1 for each released object.
					Destroy (hitray.gameObject.GetComponent<LineRenderer> ());
					Centr.transform.localScale = new Vector3(1, 1, 1);
					object_sel.Remove(hitray.GetComponent<RageSpline>());
			}
			}
			else{
				Renderer rend = hitray.GetComponent<Renderer>();
				
				if(hitray.gameObject.name == "s" | hitray.gameObject.name == "w"){
						hitray.gameObject.transform.parent = Special.transform;
						}
						else{
							hitray.gameObject.transform.parent = Objects.transform;
						}
				hitray.transform.SetSiblingIndex(rend.sortingOrder);
				Destroy (hitray.gameObject.GetComponent<LineRenderer> ());
				Centr.transform.localScale = new Vector3(1, 1, 1);
				object_sel.Remove(hitray.GetComponent<RageSpline>());
			}
		}
	}
	
	public void OnFingerDown(LeanFinger finger)
    {
		drawingLine = false;
		
		// open_draw always ends false here, with open_draw_sbros due 0.5 s later. Only a press
		// that finds it false cancels a pending call first.
		if (open_draw == false) {
			CancelInvoke("open_draw_sbros");
			open_draw = true;
		}
		if (open_draw == true) {
			open_draw = false;
			Invoke ("open_draw_sbros", 0.5f);
		}
		// fingersCount changes only for presses outside the GUI, and a second finger (index above
		// 0) ends Drag.dragging.
		if(!finger.IsOverGui) {
		    fingersCount = finger.Index;
		    if (fingersCount > 0) {
		        Drag.dragging = false;
		    }
            draw_line = true;
        }
        // быстрый клик для создания
        if(!finger.IsOverGui && fingersCount == 0 && GB.tool == "light"){
            // Each tap-to-create tool runs its began method 0.1 s after the first finger goes
            // down, and that method checks the finger count again when it runs.
            Invoke("beganLight", 0.1f);
        }
		if(!finger.IsOverGui && fingersCount == 0 && GB.tool == "switch object"){
            Invoke("beganSwitchObj", 0.1f);
        }
		if(!finger.IsOverGui && fingersCount == 0 && GB.tool == "switch camera"){
            Invoke("beganSwitchCam", 0.1f);
        }
		if(!finger.IsOverGui && fingersCount == 0 && GB.tool == "switch mission"){
            Invoke("beganSwitchMission", 0.1f);
        }
		if(!finger.IsOverGui && fingersCount == 0 && GB.tool == "switch checkpoint"){
            Invoke("beganSwitchCheckpoint", 0.1f);
        }
		if(!finger.IsOverGui && fingersCount == 0 && GB.tool == "switch weather"){
            Invoke("beganSwitchWeather", 0.1f);
        }
		if(!finger.IsOverGui && fingersCount == 0 && GB.tool == "text"){
            Invoke("beganText", 0.1f);
        }
		
        // baseAngle is the finger's screen angle around Centr minus Centr's current rotation, read
        // from its right axis, so that OnFingerDrag applies only the change.
        if(!finger.IsOverGui && GB.tool == "rotate"){
			Vector3 pos = Camera.main.WorldToScreenPoint(Centr.transform.position);
			pos = Input.mousePosition - pos;
			baseAngle = Mathf.Atan2(pos.y, pos.x)*Mathf.Rad2Deg;
			baseAngle -= Mathf.Atan2(Centr.transform.right.y, Centr.transform.right.x)*Mathf.Rad2Deg;
        }
		// Scaling start: distance_st is the distance from Centr to the press on the z = 0 plane.
		if(!finger.IsOverGui && GB.tool == "scale"){
			Vector3 mousePos = new Vector3(0f, 0f, 0f);
			Plane objPlane = new Plane (Vector3.forward, Vector3.zero);
			Ray mouseRay = Camera.main.ScreenPointToRay (Input.mousePosition);
			float rayDistance = 0f;
			if (objPlane.Raycast (mouseRay, out rayDistance)) {
				mousePos = mouseRay.GetPoint (rayDistance);
			}
			Vector2 centr_pos = (Vector2)Centr.transform.position;
			distance_st = Vector2.Distance(centr_pos, mousePos);
				// The extents start at 0 and are measured from each collider's own position, so
				// the box always contains 0 on both axes. Example: one object reaching from -1 to
				// 3 in x and -2 to 2 in y gives width 4, height 4, halves of 2 and a hypotenuse of
				// about 2.83.
				float min_x = 0f;
				float max_x = 0f;
				float min_y = 0f;
				float max_y = 0f;
				foreach (RageSpline rs in object_sel) {
					PolygonCollider2D Collider = rs.gameObject.GetComponent<PolygonCollider2D>();
					if ((Collider.bounds.min.x - Collider.transform.position.x) < min_x){
						min_x = Collider.bounds.min.x - Collider.transform.position.x;
					}
					if ((Collider.bounds.max.x - Collider.transform.position.x) > max_x){
						max_x = Collider.bounds.max.x - Collider.transform.position.x;
					}
					
					if ((Collider.bounds.min.y - Collider.transform.position.y) < min_y){
						min_y = Collider.bounds.min.y - Collider.transform.position.y;
					}
					if ((Collider.bounds.max.y - Collider.transform.position.y) > max_y){
						max_y = Collider.bounds.max.y - Collider.transform.position.y;
					}
				}
				float width_gr = (max_x - min_x);
				float height_gr = (max_y - min_y);
				float half_x = (float)(width_gr * 0.5);
				float half_y = (float)(height_gr * 0.5);
					MonoBehaviour.print("weight_gr " + half_x + "newheight " + half_y );
				hypotenuse = (float)Math.Sqrt(half_x * half_x + half_y * half_y);
				MonoBehaviour.print("hypotenuse " + hypotenuse );
			// Centr's scale at the moment the press began.
			sav_scale = Centr.transform.localScale;
        }
    }
}
