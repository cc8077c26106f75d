/*
 * Turns pointer, mouse and keyboard input into editor actions on RageSpline shapes. A finger
 * release ends the current stroke for the active GB.tool, and the rotate tool bakes Centr's
 * rotation into the selected shapes. Each frame, Update projects the mouse onto a plane to get a
 * grid-snapped position, dispatches the shortcuts and the copy and paste actions, and rescales
 * point markers and lines by the camera scale. The other methods recenter shapes, manage group
 * numbers in all_group and remove selected objects along with their links. load_obj_physic puts
 * objects back into an editable state from saved data. Much of the state is shared: GB.tool,
 * GB.Rage, Draw, count, object_sel, all_object and all_group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lean;

public partial class Draw_my : MonoBehaviour {

    /// <summary>
    /// Ends whatever gesture the active tool started. Most branches act only when Draw is 1, which
    /// marks a stroke in progress, and then set Draw back to 0. Every branch is skipped when the
    /// finger is over the GUI, so releasing on a button does not finish a shape.
    /// </summary>
    public void OnFingerUp(LeanFinger finger) {
        if (!finger.IsOverGui)
        {
            // drag is cleared only when the release lands in the scene.
            drag = 0;
        }

        // Cleared on every release. Only the box, circle, light, text and switch branches set it
        // back to true.
        draw_line = false;

        if (!finger.IsOverGui)
        {
            if (GB.tool == "polygon" || GB.tool == "select")
            {
                // For polygon and select, a release finishes one stroke and moves count on by one.
                // The shape itself stays open until add_polygon runs on Return.
                if (Draw == 1)
                {
                    Draw = 0;
                    count++;
                }
            }
        }

        if (!finger.IsOverGui && GB.tool == "line")
        {
            if (Draw == 1)
            {
                // The line tool also only advances count. The shape is rebuilt elsewhere from
                // GB.pointMarker.
                print("ENDED" + GB.pointMarker.Count);
                Draw = 0;
                count++;
            }
        }

        if (!finger.IsOverGui && GB.tool=="box")
        {
            if (Draw == 1)
            {
                // add_obj finishes the box under the name "b": it destroys the point markers,
                // recenters the pivot and rebuilds the mesh. count is then reset so the next shape
                // starts fresh.
                add_obj("b");
                draw_line = true;
                count = 0;
                Draw = 0;
            }
        }

        if (!finger.IsOverGui && GB.tool == "select box")
        {
            // count greater than 0 means a selection rectangle was started. That rectangle is held
            // in GB.Rage and is destroyed here.
            if(count > 0)
            {
                addbeganBoxSel = false;
                Destroy(GB.Rage.gameObject);
            }
            count = 0;
        }

        if (!finger.IsOverGui && GB.tool == "circle")
        {
            if (Draw == 1)
            {
                add_obj("c");
                draw_line = true;
                // Circles are selected as soon as they are created. Boxes are not.
                select_object(boxColliderObj);
                count = 0;
                Draw = 0;
            }
        }


        // In C#, | binds tighter than &&, so the GUI check applies to both tool names: !IsOverGui
        // && (light | text).
        if (!finger.IsOverGui && GB.tool == "light" | GB.tool == "text")
        {
            if (Draw == 1)
            {
                draw_line = true;
                count = 0;
                Draw = 0;
            }
        }

        // The switch tools only reset the stroke state. No object is finalized here.
        if (!finger.IsOverGui && GB.tool == "switch object" | GB.tool == "switch camera" | GB.tool == "switch mission" | GB.tool == "switch checkpoint" | GB.tool == "switch weather")
        {
            if (Draw == 1)
            {
               
                draw_line = true;
                count = 0;
                Draw = 0;
            }
        }

        if (!finger.IsOverGui && GB.tool == "rotate")
        {
            // The angles Centr has reached while rotating are captured now, because Centr is
            // zeroed and restored while each object is processed.
            Vector3 pos_rotate = new Vector3(Centr.transform.eulerAngles.x, Centr.transform.eulerAngles.y, Centr.transform.eulerAngles.z);
            foreach (RageSpline rg_obj in object_sel)
            {
                if(rg_obj.name == "s" | rg_obj.name == "t")
                {
                    // Objects named "s" and "t" keep their shape. Their transform is offset from
                    // Centr and the captured angles are added to it.
                    rg_obj.transform.localPosition = rg_obj.transform.position - Centr.transform.position;
                    rg_obj.transform.eulerAngles += pos_rotate;
                }
                if (rg_obj.name != "s" & rg_obj.name != "t")
                {
                    print("ROTOTOTOTOTT" + Centr.transform.eulerAngles);
                    // Other shapes keep an unrotated transform. Point and handle positions are
                    // read in world space while Centr carries the rotation, then written back
                    // after Centr is zeroed. If the object's transform depends on Centr, the
                    // rotation ends up stored in the spline points.
                    RageSplinePoint[] allPoints = rg_obj.spline.points;
                    Vector3[] posDef = new Vector3[allPoints.Length];
                    Vector3[] pInControle = new Vector3[allPoints.Length];
                    Vector3[] pOutControle = new Vector3[allPoints.Length];
                    for (int i = 0; i < allPoints.Length; i++)
                    {
                        posDef[i] = rg_obj.transform.TransformPoint(allPoints[i].point);
                        pInControle[i] = rg_obj.GetInControlPositionWorldSpace(i);
                        pOutControle[i] = rg_obj.GetOutControlPositionWorldSpace(i);
                    }
                    Centr.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                    for (int i = 0; i < allPoints.Length; i++)
                    {
                        allPoints[i].point = rg_obj.transform.InverseTransformPoint(posDef[i]);
                        rg_obj.SetInControlPositionWorldSpace(i, pInControle[i]);
                        rg_obj.SetOutControlPositionWorldSpace(i, pOutControle[i]);

                    }
                    rg_obj.RefreshMeshInEditor(true, true, true);
                    LineRenderer ln = rg_obj.gameObject.GetComponent<LineRenderer>();
                    update_line(ln);
                    // Centr is restored before the next object, so every object measures the same
                    // rotation.
                    Centr.transform.eulerAngles = pos_rotate;
                }
            }
            // Centr is left unrotated once all selected objects have been baked.
            Centr.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }

        // Clears the temporary stroke preview on every release, whatever the tool.
        lineDraw.positionCount = 0;
        pointsList.Clear();

    }

	/// <summary>
	/// Zooms the orthographic camera by amount and pans this transform toward zoomTowards in
	/// proportion. For example, with size 10 and amount 0.5 the multiplier is 0.05: the position
	/// moves 5% of the way to the cursor and the size becomes 9.5.
	/// </summary>
	void ZoomOrthoCamera(Vector3 zoomTowards,float amount)
	{
		float multiplier = (1.0f / Camera.main.orthographicSize * amount);

        // No pan happens at exactly 20 or 1, the clamp limits, so zooming while stuck at a limit
        // does not slide the view.
        if (Camera.main.orthographicSize != 20 && Camera.main.orthographicSize != 1)
        {
            var camPos = this.transform.position;

            camPos += (zoomTowards - transform.position) * multiplier;

            this.transform.position = camPos;
        }

		Camera.main.orthographicSize -=  amount;
		// Keeps the size in [1, 20] even if amount overshoots. For example, 1.3 − 0.5 = 0.8
		// becomes 1.
		Camera.main.orthographicSize = Mathf.Clamp (Camera.main.orthographicSize, 1f, 20f);
	}

	void Update () {

        ColorButtonStroke.color = ColorButton.color;
        // EditPoint is overwritten from AddPoint every frame. Any value set elsewhere lasts only
        // until the next Update.
        EditPoint = AddPoint;

        // The drawing plane faces +z and passes through z = GB.Depth/2. For example, Depth −1 puts
        // it at z = −0.5.
        Plane playerPlane = new Plane(new Vector3(0f, 0f, 1f), new Vector3(0, 0, GB.Depth/2));

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float hitdist = 0.0f;

        if (playerPlane.Raycast(ray, out hitdist))
        {
            mousePos = ray.GetPoint(hitdist);
            // mousePos_no_grid keeps the raw hit point. mousePos is snapped or rounded below.
            mousePos_no_grid = ray.GetPoint(hitdist);
            float xGrid = mousePos.x;
            float yGrid = mousePos.y;
            if (GB.Grid_on)
            {
                // Snaps to the nearest multiple of GB.Grid. For example, with Grid 0.5, x 1.3
                // gives 1.3/0.5 = 2.6, which rounds to 3 and becomes 1.5.
                xGrid = (GB.Grid * Mathf.Round(xGrid / GB.Grid));
                yGrid = (GB.Grid * Mathf.Round(yGrid / GB.Grid));
                mousePos.x = xGrid;
                mousePos.y = yGrid;
            }
            else
            {
                // Without a grid, coordinates are rounded to three decimals by formatting and
                // parsing again. Both steps use the current culture, so the decimal separator
                // matches. For example, 1.23456 becomes 1.235.
                xGrid = float.Parse(string.Format("{0:F3}", xGrid));
                yGrid = float.Parse(string.Format("{0:F3}", yGrid));
                mousePos.x = xGrid;
                mousePos.y = yGrid;
            }
        }

        // Shortcuts are ignored while the on-screen keyboards or the settings menu are open, so
        // typed letters do not trigger tools.
        if (!KeyboardGroup.activeSelf && !KeyboardTextGroup.activeSelf && !SettingMenu.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Space) && MenuPhoto.activeSelf)
            {
                MakePhoto();
            }

            if (Input.GetKeyDown(KeyCode.P))
            {
                playGame();
            }

            if (Input.GetKeyDown(KeyCode.B))
            {
                GB.tool = "select box";
                text_tool.text = GB.tool;
            }

            if (Input.GetKeyDown(KeyCode.U))
            {
                UnGroupObjects();
            }

            if (Input.GetKeyDown(KeyCode.G))
            {
                GroupObjects();
            }

            if (Input.GetKeyDown(KeyCode.L))
            {
                lock_object();
            }



            // | checks both keys, so either Backspace or Delete removes the selection. remove_obj
            // itself does nothing while EditPoint is not 0.
            if (Input.GetKeyDown(KeyCode.Backspace) | Input.GetKeyDown(KeyCode.Delete))
            {
                remove_obj();
            }

            if (Input.GetKeyDown(KeyCode.Return) & GB.tool == "polygon")
            {
                add_polygon();
            }



            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                // Scrolling up passes +0.5 and shrinks the orthographic size, which zooms in.
                // Scrolling down passes −0.5.
                ZoomOrthoCamera(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.5f);
            }
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                ZoomOrthoCamera(Camera.main.ScreenToWorldPoint(Input.mousePosition), -0.5f);
            }
            //copy paste

            if (Input.GetKey(KeyCode.LeftControl) | Input.GetKey(KeyCode.RightControl))
            {
                // Copy keeps its clipboard as children of CopyObj. The old clones are destroyed
                // first, then every unlocked selected object is cloned under it.
                if (Input.GetKeyDown(KeyCode.C))
                {

                    RageSpline[] child_obj = CopyObj.GetComponentsInChildren<RageSpline>(true);  //все объекты
                    //delete old copy
                    foreach (RageSpline child in child_obj)
                    {
                        Destroy(child.gameObject);
                    }
                    // CopyObj is placed at Centr's x and y. Paste later moves CopyObj, and the
                    // clones move with it while keeping their layout relative to the selection
                    // centre.
                    CopyObj.transform.position = new Vector3(Centr.transform.position.x, Centr.transform.position.y, 0);
                    print("Coint " + object_sel.Count);
                    foreach (RageSpline selsp in object_sel)
                    {
                        if (selsp.locked == 0)
                        {
                            GameObject copy = GameObject.Instantiate(selsp.gameObject, new Vector3(selsp.transform.position.x,
                                selsp.transform.position.y, Centr.transform.position.z), selsp.transform.rotation);
                            copy.name = selsp.gameObject.name;
                            copy.transform.SetParent(CopyObj.transform);

                            RageSpline copy_rs = copy.GetComponent<RageSpline>();
                            // Clones drop their SwSpine links, and "w" clones lose their o1 and o2
                            // ends. This keeps clipboard copies from pointing at the original
                            // objects.
                            if (copy_rs.SwSpine.Count > 0)
                            {
                                copy_rs.SwSpine.Clear();
                            }
                            if (copy_rs.name == "w")
                            {
                                copy_rs.o1 = 0;
                                copy_rs.o2 = 0;
                            }
                        }

                    }
                }
            }

            if (Input.GetKey(KeyCode.LeftControl) | Input.GetKey(KeyCode.RightControl))
            {
                if (Input.GetKeyDown(KeyCode.V))
                {
                    RageSpline[] child_obj = CopyObj.GetComponentsInChildren<RageSpline>(true);  //все объекты
                    // Paste only acts when the clipboard holds at least one RageSpline.
                    if (child_obj.Length > 0)
                    {
                        // Moving CopyObj to the camera position carries the clipboard children
                        // with it, so the pasted layout appears around the current view.
                        CopyObj.transform.position = MainCamera.transform.position;
                        // The current selection is cancelled first, so object_sel ends up holding
                        // only the pasted objects for sel_all_objects.
                        cancel_select_object();
                        // gr_sel remembers the source group number last seen and id_gr the new
                        // number given to it. Children that share a source group are merged only
                        // while they come one after another in the child order.
                        int gr_sel = -1;
                        int id_gr = -1;
                        foreach (RageSpline child in child_obj)
                        {

                            GameObject pasted = GameObject.Instantiate(child.gameObject, new Vector3(child.transform.position.x,
                                child.transform.position.y, GB.Depth / 2), child.transform.rotation);
                            pasted.name = child.gameObject.name;
                            pasted.transform.parent = Objects.transform;
                            pasted.GetComponent<MeshRenderer>().material.name = "copMat";

                            // At depths ±1 the plane z of ±0.5 is replaced by ±0.001. For example,
                            // Depth 1 gives z 0.001.
                            if (GB.Depth == -1f)
                            {
                                pasted.transform.position = new Vector3(pasted.transform.position.x, pasted.transform.position.y, -0.001f);
                            }
                            if (GB.Depth == 1f)
                            {
                                pasted.transform.position = new Vector3(pasted.transform.position.x, pasted.transform.position.y, 0.001f);
                            }


                            Renderer rend = pasted.GetComponent<Renderer>();
                            // The sorting layer name is built from the depth. For example, Depth
                            // −1 gives "z -1".
                            rend.sortingLayerName = "z " + GB.Depth;

                            RageSpline pasted_rs = pasted.GetComponent<RageSpline>();
                            pasted_rs.layer = (int)GB.Depth;
                            //add sel_object
                            object_sel.Add(pasted_rs);
                            // The new id is assigned before the group bookkeeping, because groups
                            // store object ids.
                            pasted_rs.id = GetId(pasted_rs);

                            //копирование групп
                            if (pasted_rs.group > 0)//если gru выдел объекта больше 0
                            {
                                print("gr " + pasted_rs.group + " ff " + gr_sel);//если выделеный объект входит в группу,
                                                                          //то присваиваебм id существующей группы
                                if (gr_sel != pasted_rs.group)
                                {
                                    id_gr = GetIdGroup(pasted_rs);
                                    // gr_sel must take the source group number before
                                    // pasted_rs.group is overwritten with the new id on the next
                                    // lines. Otherwise the next child could not be compared with
                                    // it.
                                    gr_sel = pasted_rs.group;
                                    groupClass group = new groupClass();
                                    pasted_rs.group = id_gr;
                                    group.g.Add(pasted_rs.id);
                                    // GetIdGroup returns a number not yet used as a key, so this
                                    // Add does not collide.
                                    all_group.Add(id_gr, group);
                                    print("Add new group " + id_gr);
                                }
                                else//если существующий gr_sel сохраняем его и добавляем следующий выделенный объект
                                {
                                    pasted_rs.group = id_gr;
                                    all_group[pasted_rs.group].g.Add(pasted_rs.id);


                                    print("Add  group " + id_gr);
                                }
                            }


                        }
                        // OrderUpdate is sent to this GameObject once, after all pasted objects
                        // have been added.
                        SendMessage("OrderUpdate");
                        sel_all_objects();
                    }
                }
            }
        }

        // While selecting, marker and handle sizes follow the camera's x scale so they look the
        // same size at any zoom. For example, point_size 0.2 at scale 2 gives 0.4.
        if (isSelecting)
        {
            GameObject[] points = GameObject.FindGameObjectsWithTag("point");

            //изменение толщины линий
            foreach (GameObject point in points)
            {
                point.transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1);
                if (point.name.Contains("Handle"))
                {
                    LineRenderer handleLine = point.GetComponent<LineRenderer>();
                    // Handle lines take their scale from the first camera in Camera.allCameras
                    // rather than from MainCamera.
                    handleLine.widthMultiplier = point_line_size * Camera.allCameras[0].transform.localScale.x;
                    handleLine.startWidth = point_line_size * Camera.allCameras[0].transform.localScale.x;
                    handleLine.endWidth = point_line_size * Camera.allCameras[0].transform.localScale.x;
                }
            }

            // While the first segment of a new shape is being drawn, its line width also follows
            // the camera scale.
            if (count == 1 && AddPoint == 1 && Draw == 1)
            {

                LineRenderer lp = GB.Rage.gameObject.GetComponent<LineRenderer>();
                lp.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                lp.startWidth = line_size * MainCamera.transform.localScale.x;
                lp.endWidth = line_size * MainCamera.transform.localScale.x;
            }


            //изменение толщины линий
            if (GB.Rage.vertexCount > 2  && CreateObj == 0)
            {
                // The selection extents are measured relative to Centr. They start at 0, so they
                // always include Centr's own position.
                float min_x = 0;
                float max_x = 0;
                float min_y = 0;
                float max_y = 0;
                foreach (RageSpline r in object_sel)
                {
                    // Not every selected object has a LineRenderer, so the width is set only when
                    // one exists.
                    LineRenderer lr = r.gameObject.GetComponent<LineRenderer>();
                    if (lr)
                    {
                        lr.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                        lr.startWidth = line_size * MainCamera.transform.localScale.x;
                        lr.endWidth = line_size * MainCamera.transform.localScale.x;
                    }


                    PolygonCollider2D poly = r.gameObject.GetComponent<PolygonCollider2D>();
                    if ((poly.bounds.min.x - Centr.transform.position.x) < min_x)
                    {
                        min_x = poly.bounds.min.x - Centr.transform.position.x;
                    }
                    if ((poly.bounds.max.x - Centr.transform.position.x) > max_x)
                    {
                        max_x = poly.bounds.max.x - Centr.transform.position.x;
                    }
                    if ((poly.bounds.min.y - Centr.transform.position.y) < min_y)
                    {
                        min_y = poly.bounds.min.y - Centr.transform.position.y;
                    }
                    if ((poly.bounds.max.y - Centr.transform.position.y) > max_y)
                    {
                        max_y = poly.bounds.max.y - Centr.transform.position.y;
                    }
                }

            }

        }


    }



    /// <summary>
    /// Moves the preview line to marker index count. With exactly one marker, count must be 0. With
    /// more than two markers, the end point of the first marker's LineRenderer follows marker
    /// count. With exactly two markers nothing changes.
    /// </summary>
    public void Line()
    {
        if (GB.pointMarker.Count == 1)
        {
            line.SetPosition(0, GB.pointMarker[count].transform.position);
            line.SetPosition(1, GB.pointMarker[count].transform.position);
        }

        if (GB.pointMarker.Count > 2)
        {
           
            GameObject go = GB.pointMarker[0];
            LineRenderer lr = go.GetComponent<LineRenderer>();
            if (lr != null) {
                lr.SetPosition(1,GB.pointMarker[count].transform.position);
            }
        }
    }

    /// <summary>
    /// Rebuilds the mesh when there are more than two markers or the line tool is active. When both
    /// hold, update_line_mes runs twice.
    /// </summary>
    public void CreateMesh(){
        if (GB.pointMarker.Count > 2 )
        {
            print("redraw");
            update_line_mes();
        }

        if (GB.tool == "line")
        {
            update_line_mes();
        }
    }

    /// <summary>
    /// Moves GB.Rage's pivot to the average of its points without moving the shape on screen. For
    /// example, points (0,0),(2,0),(2,2),(0,2) at position (5,5) with scale 1 give a shift of
    /// (1,1): the points become (−1,−1)…(1,1) and the position becomes (6,6).
    /// </summary>
    public void ReCenter(){

        float scale_x = GB.Rage.transform.localScale.x;
        float scale_y = GB.Rage.transform.localScale.y;

        Vector2 centr = Vector2.zero;
        Vector2 centrScale = Vector2.zero;
        for (int i = 0; i < GB.Rage.spline.points.Length; i++){
            centr += new Vector2(GB.Rage.spline.points[i].point.x, GB.Rage.spline.points[i].point.y);
            // centrScale averages the points after scaling. With scale 2 in the example above it
            // is (7,7), and the local offset (1,1) times 2 lands the shape back in place.
            centrScale += new Vector2(GB.Rage.spline.points[i].point.x * scale_x, GB.Rage.spline.points[i].point.y * scale_y);
        }
        centr = centr / GB.Rage.spline.points.Length + new Vector2(GB.Rage.transform.position.x, GB.Rage.transform.position.y);
        centrScale = centrScale / GB.Rage.spline.points.Length + new Vector2(GB.Rage.transform.position.x, GB.Rage.transform.position.y);
        // The shift uses unscaled point units, because it is subtracted from the local points.
        Vector2 shift = centr - new Vector2(GB.Rage.transform.position.x, GB.Rage.transform.position.y);
        for (int i = 0; i < GB.Rage.spline.points.Length; i++){

            Vector3 shifted_point = new Vector3(GB.Rage.spline.points[i].point.x - shift.x,
                GB.Rage.spline.points[i].point.y - shift.y, 0);
            GB.Rage.SetPoint(i, shifted_point);
        }
        // The mesh is refreshed from the shifted points before the transform moves to the scaled
        // centre.
        GB.Rage.RefreshMeshInEditor(true, true,false);
        GB.Rage.transform.position = new Vector3(centrScale.x, centrScale.y, GB.Rage.transform.position.z);
    }

    public void sel_pol_add(){
       
    }


    /// <summary>
    /// Finishes the shape in boxColliderObj and GB.Rage. It sets the name to the type letter and
    /// the tag to "drag", destroys all point markers, recenters the pivot, rebuilds the mesh and
    /// shows the object menu.
    /// </summary>
    public void add_obj(string tip)
    {
        boxColliderObj.name = tip;
        boxColliderObj.tag = "drag";
        GameObject[] points = GameObject.FindGameObjectsWithTag("point");
        
	    foreach (GameObject point in points){
			Destroy(point);
		}
        ReCenter();
        update_line_mes();

        MenuObject.SetActive(true);
		if (GB.Rage.name == "p")
		{
            // A polygon is kept only with more than two points. A shorter one is removed while it
            // is still being created.
            if (count > 2)
            {
                reset_centr();
                count = 0;
                update_line(GB.Rage.GetComponent<LineRenderer>());
            }
            else
            {
                if (CreateObj == 1)
                {//сброс добавлякни объекта, если точек < 3 То НЕ сохр.точки
                    // remove_obj acts only when EditPoint is 0, so EditPoint is cleared first.
                    EditPoint = 0;
                    remove_obj();
                    count = 0;
                }
            }
        }
        else
        {
            reset_centr();
            count = 0;
            //все другие объекты точки которых не трогались
        }  
    }

    /// <summary>
    /// Returns the smallest positive number not used as a key in all_group and also stores it in
    /// sav_id_gr. For example, keys {1,2,4} give 3, keys {1,2} give 3, and no keys give 1. Key 0 is
    /// skipped because 0 means ungrouped.
    /// </summary>
    public int GetIdGroup(RageSpline rs)
    {
        List<int> gr_id = new List<int>();
        foreach (int k in all_group.Keys)
        {
            if (k != 0)
            {
                gr_id.Add(k);
                print("get gr " + k);
            }
        }
        gr_id.Sort();
        if (gr_id.Count > 0)
        {

            for (int i = 1; i < gr_id.Count + 1; i++)
            {
                print("равно nn " + i + " fsfs" + gr_id[0]);
                // While the sorted keys match 1, 2, 3…, the candidate is the next number. The
                // first gap ends the search.
                if (i == gr_id[i - 1])
                {
                    print("равно " + i);
                    sav_id_gr = i + 1;
                }
                if (i != gr_id[i - 1])
                {
                    print("пропущенное число в данном массиве " + i);
                    sav_id_gr = i;
                    break;
                }
            }

        }
        else
        {
            sav_id_gr = 1;
        }

        print("got " + sav_id_gr);
        return sav_id_gr;
    }

    /// <summary>
    /// Removes the group entry of every selected grouped object and sets its group to 0. Removing a
    /// key already removed by an earlier object in the same group does nothing.
    /// </summary>
    public void UnGroupObjects()
    {
        if (EditPoint == 0)
        {
            for (int i = object_sel.Count - 1; i >= 0; i--)
            {
                RageSpline rs = object_sel[i];
                if (rs.group > 0)
                {
                    all_group.Remove(rs.group);

                    rs.group = 0;
                    print("Clear Groop " + rs.group);
                }
            }

           

        }
    }

    /// <summary>
    /// Puts the whole selection into one group. If any selected object is already grouped, the
    /// smallest such number is kept and every other selected object joins it. Otherwise a new
    /// number comes from GetIdGroup.
    /// </summary>
    public void GroupObjects()
    {
        if (EditPoint == 0)
        {
            int gr_sel = 0;
            int group_id = 0;

            for (int i = object_sel.Count - 1; i >= 0; i--)
            {
                RageSpline rs = object_sel[i];
                if (rs.group > 0)
                {
                    // Keeps the minimum. For example, selected groups 5, 3 and 0 give gr_sel 3.
                    if (rs.group <= gr_sel || gr_sel == 0)
                    {
                        gr_sel = rs.group;
                        print("Add " + gr_sel);
                    }
                }
            }
            print("End gr_sell " + gr_sel);

            if (gr_sel > 0)
            {
                group_id = gr_sel;
                for (int i = object_sel.Count - 1; i >= 0; i--)
                {
                    RageSpline rs = object_sel[i];
                    if (rs.group == 0)
                    {
                        rs.group = group_id;
                        // all_group must already hold an entry for group_id, or this lookup
                        // throws.
                        all_group[group_id].g.Add(rs.id);
                    }
                    else
                    {
                        if (rs.group != group_id)
                        {
                            // An object from another group drops that group's entry and joins
                            // group_id. For example, an object in group 5 joins 3 and key 5 is
                            // removed.
                            all_group.Remove(rs.group);
                            rs.group = group_id;
                            all_group[group_id].g.Add(rs.id);
                        }
                    }
                }
            }
            else
            {
                // This branch reads object_sel[0], so it needs at least one selected object.
                group_id = GetIdGroup(object_sel[0]);
                groupClass group = new groupClass();
                for (int i = object_sel.Count - 1; i >= 0; i--)
                {
                    RageSpline rs = object_sel[i];
                    rs.group = group_id;
                    group.g.Add(rs.id);
                    print("Add new obj " + rs.id);
                }

                all_group.Add(group_id, group);
                print("Add new group " + group_id);
            }
        }
    }




    /// <summary>
    /// Deletes every unlocked selected object and clears the links that point at it. The loop runs
    /// backward, so removing item i does not shift the indices still to be visited.
    /// </summary>
    public void remove_obj()
    {
        if (EditPoint == 0)
        {
            print(object_sel.Count + "IDDD");
            for (int i = object_sel.Count - 1; i >= 0; i--)
            {
                if (object_sel[i].locked == 0)
                {
                    // The component is taken before removal so it can still be read below. Destroy
                    // takes effect only at the end of the frame.
                    RageSpline removed = object_sel[i].gameObject.GetComponent<RageSpline>();//id
                    Destroy(object_sel[i].gameObject);
                    all_object.Remove(object_sel[i].id);
                    object_sel.Remove(removed);

                    SendMessage("OrderUpdate");
                    // GB.Order goes down by one for each deleted object.
                    GB.Order--;
                    if (removed.name == "w")
                    {

                        // When a "w" object is deleted, it is taken out of the SwSpine lists of
                        // the objects at its ends. Both ids must still exist in all_object.
                        if (removed.o1 != 0)
                        {
                            all_object[removed.o1].SwSpine.Remove(removed);
                        }
                        if (removed.o2 != 0)
                        {
                            all_object[removed.o2].SwSpine.Remove(removed);
                        }
                    }

                    // For each "w" object linked to the deleted one, the matching end is set to 0.
                    // Its line point is pulled back to the "w" object's own position: index 0 for
                    // o1 and index 2 for o2.
                    if (removed.SwSpine.Count > 0)
                    {
                        foreach (RageSpline sw in removed.SwSpine)
                        {
                            if (sw.o1 != 0)
                            {
                                if (sw.o1 == removed.id)
                                {
                                    sw.o1 = 0;
                                    LineRenderer[] lr = sw.GetComponentsInChildren<LineRenderer>();
                                    lr[0].SetPosition(0, sw.transform.position);
                                   
                                }
                            }

                            if (sw.o2 != 0)
                            {
                                if (sw.o2 == removed.id)
                                {
                                    sw.o2 = 0;
                                    LineRenderer[] lr = sw.GetComponentsInChildren<LineRenderer>();
                                    lr[0].SetPosition(2, sw.transform.position);
                                }
                            }
                            // When only o1 is still attached, the three-point line runs from the
                            // "w" object to that object.
                            if (sw.o1 != 0 && sw.o2 == 0)
                            {
                                 LineRenderer[] lr = sw.GetComponentsInChildren<LineRenderer>();
                                 lr[0].SetPosition(0, sw.transform.position);
                                 lr[0].SetPosition(1, sw.transform.position);
                                 lr[0].SetPosition(2, all_object[sw.o1].transform.position);
                            }
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Puts loaded objects back into an editable state. Children of "Objects" are visited in
    /// hierarchy order, and obj_load entries are consumed only for shapes named p, b, l or c. The
    /// list must therefore line up with those children in order.
    /// </summary>
    public void load_obj_physic(List<objects_prop> obj_load)
    {
        RageSpline[] childobj = GameObject.Find("Objects").GetComponentsInChildren<RageSpline>(true);
        int i = 0;
        foreach (RageSpline rg in childobj)
        {

           rg.gameObject.tag = "drag";
            // GB.Rage and boxColliderObj are reassigned for each child and refer to the last one
            // visited after the loop.
            GB.Rage = rg;//объект сущности 
            boxColliderObj = rg.gameObject;
            if (rg.gameObject.name == "t")
            {
                rg.Visible = true;
                rg.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
                rg.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
                boxColliderObj.SetActive(true);
            }

            if (rg.gameObject.name == "p" | rg.gameObject.name == "b" | rg.gameObject.name == "l" | rg.gameObject.name == "c")
            {
               
                    // When the reload flag is set, the saved fill colour comes back, physics parts
                    // are stripped, and the saved position and scale are applied with zero
                    // rotation. The flag is then cleared.
                    if (GB.Rage.reload)
                    {
                        rg.SetFillColor1(new UnityEngine.Color(obj_load[i].c.x, obj_load[i].c.y, obj_load[i].c.z, obj_load[i].c.w));
                        boxColliderObj.SetActive(false);

                        
                        GB.Rage.Visible = true;
                        Rigidbody2D rigidbodyCh = boxColliderObj.GetComponent<Rigidbody2D>();
                        if (rigidbodyCh)
                        {
                            // Index 0 of this array is the object itself, so index 1 is the first
                            // child.
                            Transform[] children = boxColliderObj.GetComponentsInChildren<Transform>(true);
                            if (children.Length > 1)
                            {
                                print("DEL H " + (children[1].gameObject).name);
                                Destroy(children[1].gameObject);
                            }
                            print("DEL H");
                            ConstantForce2D force = boxColliderObj.GetComponent<ConstantForce2D>();
                            if (force)
                            {
                                Destroy(force);
                            }

                            HingeJoint2D hinge = boxColliderObj.GetComponent<HingeJoint2D>();
                            Destroy(hinge);

                            Rigidbody2D body = boxColliderObj.GetComponent<Rigidbody2D>();
                            body.isKinematic = true;
                            Destroy(body);
                            print("DEL R");
                            rigidbodyCh.isKinematic = true;
                            Destroy(rigidbodyCh);
                        }

                        boxColliderObj.transform.position = new Vector3(obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
                        boxColliderObj.transform.eulerAngles = new Vector3(0f, 0, 0f);
                        boxColliderObj.transform.localScale = new Vector3(obj_load[i].s.x, obj_load[i].s.y, 1);
                        boxColliderObj.SetActive(true);

                        GB.Rage.reload = false;
                        GB.Rage.RefreshMeshInEditor(true, true, false);
                    }
                

                if (obj_load[i].m == 0)
                {
                    rg.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
                    rg.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
                    boxColliderObj.transform.position = new Vector3(obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
                    // The saved r is an angle in degrees about the z axis.
                    boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[i].r, Vector3.forward);
                    boxColliderObj.transform.localScale = new Vector3(obj_load[i].s.x, obj_load[i].s.y, 1);
                    boxColliderObj.SetActive(true);
                }

                if (obj_load[i].m > 0)
                {
                    // A mode above 0 with o equal to 1 still gets a trigger collider.
                    if (obj_load[i].o == 1)
                    {
                        rg.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
                        rg.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
                    }
                    Renderer rend = GB.Rage.GetComponent<Renderer>();
                    if (obj_load[i].m > 0)
                    {
                        boxColliderObj.SetActive(false);
                        // Shapes with a mode above 0 get _Reff set to 0 and lose their
                        // Rigidbody2D.
                        rend.material.SetInt("_Reff", 0);
                        Rigidbody2D body = boxColliderObj.GetComponent<Rigidbody2D>();
                        if (body)
                        {
                            body.isKinematic = true;
                            Destroy(body);
                        }
                    }
                    boxColliderObj.transform.position = new Vector3(obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
                    boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[i].r, Vector3.forward);
                    boxColliderObj.transform.localScale = new Vector3(obj_load[i].s.x , obj_load[i].s.y , 1);
                }
                // Every p, b, l and c object ends up active, and GB.Order grows by one for each.
                boxColliderObj.SetActive(true);
                GB.Order++;
                i++;
            }
           


        }
        // Second pass over "Special". It makes "s" objects visible triggers and removes TriggerAct
        // from the objects linked at either end of each "w" object.
        RageSpline[] childobj_spec = GameObject.Find("Special").GetComponentsInChildren<RageSpline>(true);
        int j = 0;
        foreach (RageSpline rg in childobj_spec)
        {

            rg.gameObject.tag = "drag";
            GB.Rage = rg;//объект сущности 
            boxColliderObj = rg.gameObject;
            if (rg.gameObject.name == "s")
            {
                rg.Visible = true;
               
                rg.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
                rg.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
            }
            if (rg.gameObject.name == "w")
            {
                boxColliderObj.SetActive(true);
                if (rg.o1 != 0)
                {
                    if (all_object[rg.o1].GetComponent<TriggerAct>()){
                        Destroy(all_object[rg.o1].GetComponent<TriggerAct>());
                    }
                }
                if (rg.o2 != 0)
                {
                    if (all_object[rg.o2].GetComponent<TriggerAct>()){
                        Destroy(all_object[rg.o2].GetComponent<TriggerAct>());
                    }
                }
            }

            j++;

        }
    }

    /// <summary>
    /// Registers GB.Rage's id under its group number and creates the entry if it is missing.
    /// Objects in group 0 are not registered.
    /// </summary>
    void load_add_group(){
        if (GB.Rage.group > 0)
        {
            if (all_group.ContainsKey(GB.Rage.group))
            {
                all_group[GB.Rage.group].g.Add(GB.Rage.id);
            }
            else
            {
                groupClass group = new groupClass();
                group.g.Add(GB.Rage.id);
                all_group.Add(GB.Rage.group, group);
            }
        }
    }

  

}
