/*
 * Builds circle, line and polygon shapes from successive one-finger taps and manages which objects
 * are selected for editing. The shared field count sets each tap's phase. At 0 a new GameObject
 * named with an "_edit" suffix gets a RageSpline, which becomes GB.Rage. Later taps set or add
 * points, and the second tap selects the shape. Selection works through object_sel: select_object
 * fills it, and sel_all_objects expands groups, centres Centr on the joint bounds, parents
 * unlocked objects under Centr and adds outline LineRenderers. cancel_select_object and
 * reset_centr hand objects back to Special or Objects. endObject passes a type letter derived from
 * the "_edit" name to add_obj, and GetObjectTap chooses one raycast hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class Draw_my : MonoBehaviour
{
    // Создать объект цифра окружность
    public void beganCircle()
    {
        // start_mousePos is reset to the current tap on every call, at half the depth in z, so
        // Depth 4 puts the circle at z = 2.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth / 2);
        if (Lean.LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            CreateObj = 0;
            // half_* is half the drag offset and quart_* is 0.275 of it; they place the Bezier
            // in-handles around the four points. start_mousePos was copied from mousePos just
            // above, so every one of these evaluates to zero in this call: a tap at (3,4) gives
            // half_x = 0 and quart_y = 0, and every handle sits on the tap point.
            float half_x = (mousePos.x - start_mousePos.x) * 0.5f;
            float half_y = (mousePos.y - start_mousePos.y) * 0.5f;
            float quart_x = (mousePos.x - start_mousePos.x) * 0.275f;
            float quart_y = (mousePos.y - start_mousePos.y)*0.275f;
            

            // The first tap builds the spline. The object sits at z = Depth/2 and its layer is
            // Depth truncated to int, so Depth 3.7 gives layer 3 and z 1.85.
            if (count == 0)
            {
                boxColliderObj = new GameObject();
                boxColliderObj.name = "c_edit";
                boxColliderObj.transform.position = new Vector3(0, 0, GB.Depth / 2);

                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.layer = (int)GB.Depth;
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.Solid);
                // Points 0 and 1 get explicit in-control handles in world space, offset by quart_*
                // along the opposite axis, to shape a round arc.
                GB.Rage.SetPoint(0, new Vector3(start_mousePos.x, start_mousePos.y, GB.Depth / 2));
                GB.Rage.SetInControlPositionWorldSpace(0, new Vector3(start_mousePos.x, start_mousePos.y - quart_y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetPoint(1, new Vector3(mousePos.x - half_x, start_mousePos.y + half_y, GB.Depth / 2));
                GB.Rage.SetInControlPositionWorldSpace(1, new Vector3(mousePos.x - half_x - quart_x, start_mousePos.y + half_y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.VertexDensity = 5;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0.0f);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0.0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;

                // The mesh is rebuilt before the Renderer is configured, so the renderer and
                // polygon physics reflect the two points just set.
                GB.Rage.RefreshMeshInEditor(true, true, false);

              
                var renderer = GB.Rage.GetComponent<Renderer>();
                // The sorting layer name is built from the integer layer, for example "z 3".
                // Within it the shape takes the running GB.Order, which is incremented below, so
                // every new shape sorts above the previous one.
                renderer.sortingLayerName = "z " + GB.Rage.layer;
                renderer.sortingOrder = GB.Order;
                editorF.LightZ(GB.Rage.layer, renderer);
                // A copy of the material is assigned so that the rename and the later SetInt touch
                // only this object. When Depth is non-zero a second copy is made before _Reff is
                // set to 0.
                renderer.material = new Material(renderer.material);
                renderer.material.name = "newMat";
                if (GB.Depth != 0)
                {
                    renderer.material = new Material(renderer.material);
                    renderer.material.SetInt("_Reff", 0);
                }


               	// The spline's own mass, friction and bounce fields are set here; the collider's
               	// PhysicsMaterial2D is set separately further down with friction 1.
               	GB.Rage.mass = 0;
				GB.Rage.friction = 10;
				GB.Rage.bounce = 0;                
                GB.Order++;
                // GetId runs after the spline is fully configured.
                GB.Rage.id = GetId(GB.Rage);
                // count becomes 1, so the block below also runs in this same call. A single tap
                // therefore creates the spline and completes it to four points.
                count++;
            }

            // Points 2 and 3 are appended at the tap and given opposing handles, which closes the
            // four-point ring. count ends at 3, so later calls skip both blocks and only reach
            // update_circle.
            if (count == 1)
            {
               
                GB.Rage.AddPoint(count, new Vector3(mousePos.x,mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x, start_mousePos.y + quart_y, GB.Rage.gameObject.transform.position.z));
                count++;

                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x - half_x + quart_x, start_mousePos.y - half_y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.RefreshMeshInEditor(true, true, false);
                // draw_line must be true before select_object, which does nothing otherwise.
                draw_line = true;

                // The new object is untagged and its layer equals (int)GB.Depth, so select_object
                // accepts it. Through sel_all_objects it then gains the LineRenderer read on the
                // next line; without this call GetComponent would return null.
                select_object(boxColliderObj);
                
                LineRenderer linecir = GB.Rage.gameObject.GetComponent<LineRenderer>();
                // Outline width scales with the camera's x scale, so line_size 0.1 at scale 2
                // gives 0.2. The same value is written to all three width fields.
                linecir.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                linecir.startWidth = line_size * MainCamera.transform.localScale.x;
                linecir.endWidth = line_size * MainCamera.transform.localScale.x;
                linecir.sortingLayerName = "select";

                // A fresh PhysicsMaterial2D with friction 1 and no bounce is given to the spline's
                // PolygonCollider2D. Each circle gets its own instance.
                var physicsMaterial = new PhysicsMaterial2D();
                physicsMaterial.name = "m";
                physicsMaterial.friction = 1f;
                physicsMaterial.bounciness = 0f;
                PolygonCollider2D Collider2D = GB.Rage.GetComponent<PolygonCollider2D>();
                Collider2D.sharedMaterial = physicsMaterial;
            }
            // Runs on every one-finger call, including calls after the circle is complete.
            update_circle();
        }
    }
    //обновить линию добавления точек к объекту
    public void UpdateLineAdd()
    {
        // childTrans[0] is normally the object's own Transform, so index 1 is its first
        // descendant. The spline must have at least one child, or the indexer throws.
        PolygonCollider2D Collider2D = GB.Rage.gameObject.GetComponent<PolygonCollider2D>();
        var rage = GB.Rage.gameObject.GetComponent<RageSpline>();
        Transform[] childTrans = GB.Rage.transform.GetComponentsInChildren<Transform>(true);
        LineRenderer lined = childTrans[1].GetComponent<LineRenderer>();
        int i = 0;
        if (Collider2D)
        {
            // The splits skip the last segment. The count is vertexCount minus one segment's
            // share, over the range 0 to 1 − 1/pointCount. With 40 vertices and 4 points that
            // gives 40 − 10 = 30 splits over 0 to 0.75, so the outline shows the path without its
            // closing edge back to point 0.
            RageSpline.RageVertex[] splits = rage.GetSplits(rage.GetVertexCount() - Mathf.FloorToInt(rage.GetVertexCount() * 1f / rage.GetPointCount()), 0f, 1f - (1f / rage.GetPointCount()));
            lined.positionCount = splits.Length;
            if (Collider2D)
            {
                foreach (RageSpline.RageVertex p in splits)
                {

                    lined.SetPosition(i, new Vector3(p.position.x, p.position.y, 0f));
                    i++;
                }
            }
        }
        // While creating (CreateObj 1, count above 0), the same open path is computed again and
        // written over the positions set above.
        if (CreateObj == 1 && count > 0)
        {
            RageSpline.RageVertex[] splits = rage.GetSplits(rage.GetVertexCount() - Mathf.FloorToInt(rage.GetVertexCount() * 1f / rage.GetPointCount()),0f,1f - (1f / rage.GetPointCount()));
            lined.positionCount = splits.Length;
            if (Collider2D)
            {
                i = 0;
                foreach (RageSpline.RageVertex p in splits)
                {
                    lined.SetPosition(i, new Vector3(p.position.x, p.position.y, 0f));
                    i++;
                }
            }
        }
    }

    //создать объект линия
    public void beganLine()
    {
        // Reacts only while the "line" tool is active; count is read here and not advanced.
        if (GB.tool == "line")
        {
            if (Lean.LeanTouch.Fingers.Count == 1)
            {
                Draw = 1;
                CreateObj = 1;
                // The first tap creates "l_edit" with two coincident points at the tap. It is
                // coloured through the outline with no fill. The outline mode starts as None, so
                // nothing is visible until the second tap switches it to Free.
                if (count == 0)
                {
                    boxColliderObj = new GameObject();
                    boxColliderObj.name = "l_edit";
                    boxColliderObj.transform.position = new Vector3(0, 0, GB.Depth / 2);

                    GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                    GB.Rage.layer = (int)GB.Depth;
                    GB.Rage.SetOutlineColor1(ColorButton.color);
                    GB.Rage.fill = RageSpline.Fill.None;

                    GB.Rage.SetPoint(0, new Vector3(mousePos.x, mousePos.y, GB.Depth / 2));
                    GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, GB.Depth / 2));

                    GB.Rage.VertexDensity = 30;
                    GB.Rage.SetOutline(RageSpline.Outline.None);
                    GB.Rage.SetOutlineWidth(0.1f);
                    GB.Rage.corners = RageSpline.Corner.Beak;
                    GB.Rage.antiAliasingWidth = 0.0f;
                    // Line physics with LockPhysicsToAppearence keeps the collider following the
                    // stroke; the denser VertexDensity of 30 gives a smoother curve than the 5
                    // used for filled shapes.
                    GB.Rage.SetPhysics(RageSpline.Physics.Line);
                    GB.Rage.LockPhysicsToAppearence = true;

                    GB.Rage.RefreshMeshInEditor(true, true, true);
                    // SendMessage calls StartObj on every script of this GameObject that defines
                    // it.
                    SendMessage("StartObj", 1);
                    var renderer = GB.Rage.GetComponent<Renderer>();
                    renderer.sortingLayerName = "z " + GB.Rage.layer;
                    // Same sorting and material scheme as the circle: layer "z <layer>", a running
                    // order, and a per-object material copy.
                    renderer.sortingOrder = GB.Order;
                    editorF.LightZ(GB.Rage.layer, renderer);

                    renderer.material = new Material(renderer.material);
                    renderer.material.name = "newMat";
                    if (GB.Depth != 0)
                    {
                        renderer.material = new Material(renderer.material);
                        renderer.material.SetInt("_Reff", 0);
                    }


                    GB.Order++;
                    GB.Rage.id = GetId(GB.Rage);
                    GB.Rage.mass = 0;
                    GB.Rage.friction = 10;
                    GB.Rage.bounce = 0;
                }
                // The second tap moves point 1 to the tap, makes the outline visible and selects
                // the line. It then swaps the object menu for the drawing menu and shows the width
                // control.
                if (count == 1)
                {

                    // This point is written with z 0, while the first tap used Depth/2.
                    GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, 0));

                    GB.Rage.SetOutline(RageSpline.Outline.Free);

                    select_object(GB.Rage.gameObject);

                    LineRenderer lined = GB.Rage.gameObject.GetComponent<LineRenderer>();
                    lined.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                    lined.startWidth = line_size * MainCamera.transform.localScale.x;
                    lined.endWidth = line_size * MainCamera.transform.localScale.x;
                    lined.sortingLayerName = "select";
                    SendMessage("addPoint",true);
                    MenuDraw.SetActive(true);
                    MenuObject.SetActive(false);
                    
                    SendMessage("show_width");

                }

                // From the third tap on, each tap appends a point at index count with its
                // in-handle on the point itself, which gives a sharp corner.
                if (count > 1)
                {
                    GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, 0));
                    GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                    SendMessage("addPoint",true);
                }
                update_polygon();
            }


            // Once more than two markers exist, the marker at index count is added to GB.vert and
            // CreateMesh is run again. GB.pointMarker must hold an entry at that index.
            if (GB.pointMarker.Count > 2 && GB.tool == "line")
            {
                GB.vert.Add(GB.pointMarker[count].transform.position);
                CreateMesh();
            }

        }
    }

    //создать объект полигон
    public void CreatePolygon()
    {
        // Polygon creation follows the same count phases as beganLine: 0 builds "p_edit", 1 sets
        // the second point and selects, and higher values append points.
        if (GB.tool == "polygon")
        {
            if (Lean.LeanTouch.Fingers.Count == 1)
            {
                Draw = 1;
                CreateObj = 1;
                if (count == 0)
                {
                    boxColliderObj = new GameObject();
                    boxColliderObj.name = "p_edit";
                    boxColliderObj.transform.position = new Vector3(0, 0, GB.Depth / 2);

                    GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                    GB.Rage.layer = (int)GB.Depth;
                    GB.Rage.SetFillColor1(ColorButton.color);
                    // Fill stays None while only two coincident points exist; the second tap
                    // switches it to Solid once the shape has extent.
                    GB.Rage.SetFill(RageSpline.Fill.None);

                    // This SetPoint overload takes a second vector with zero x and y for each
                    // point.
                    GB.Rage.SetPoint(0, new Vector3(mousePos.x, mousePos.y, GB.Depth / 2), new Vector3(0, 0, GB.Rage.gameObject.transform.position.z));
                    GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, GB.Depth / 2), new Vector3(0, 0, GB.Rage.gameObject.transform.position.z));
                    GB.Rage.VertexDensity = 5;
                    GB.Rage.SetOutline(RageSpline.Outline.None);
                    GB.Rage.SetOutlineWidth(0.0f);
                    GB.Rage.corners = RageSpline.Corner.Beak;
                    GB.Rage.antiAliasingWidth = 0.0f;
                    GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                    GB.Rage.LockPhysicsToAppearence = true;
                    GB.Rage.RefreshMeshInEditor(true, true, false);
                    SendMessage("StartObj", 1);
                    var renderer = GB.Rage.GetComponent<Renderer>();
                    renderer.sortingLayerName = "z " + GB.Rage.layer;
                    renderer.sortingOrder = GB.Order;
                    editorF.LightZ(GB.Rage.layer, renderer);
                    renderer.material = new Material(renderer.material);
                    renderer.material.name = "newMat";
                    if (GB.Depth != 0)
                    {
                        renderer.material = new Material(renderer.material);
                        renderer.material.SetInt("_Reff", 0);
                    }

                    GB.Order++;
                    GB.Rage.id = GetId(GB.Rage);
                    GB.Rage.mass = 0;
                    GB.Rage.friction = 10;
                    GB.Rage.bounce = 0;
                }
                if (count == 1)
                {
                    // Point 1 moves to the tap, at the spline's own z.
                    GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z), new Vector3(0, 0, GB.Rage.gameObject.transform.position.z));
                    select_object(GB.Rage.gameObject);

                    LineRenderer lined = GB.Rage.gameObject.GetComponent<LineRenderer>();
                    lined.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                    lined.startWidth = line_size * MainCamera.transform.localScale.x;
                    lined.endWidth = line_size * MainCamera.transform.localScale.x;
                    lined.sortingLayerName = "select";
                    SendMessage("addPoint",true);
                    MenuDraw.SetActive(true);
                    MenuObject.SetActive(false);
                    GB.Rage.SetFill(RageSpline.Fill.Solid);
                }

                if (count > 1)
                {
                    // The outline is forced back to None on every added point, so a polygon is
                    // drawn by its fill alone.
                    GB.Rage.SetOutline(RageSpline.Outline.None);
                    GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z), new Vector3(0, 0, GB.Rage.gameObject.transform.position.z));
                    SendMessage("addPoint",true);
                }
                update_polygon();
            }
        }
    }



    /// <summary>
    /// Clears the tap state kept in tap_obj.
    /// </summary>
    void reset_tap()
    {
        tap_obj = 0;

    }

    /// <summary>
    /// Refreshes the outline of every selected object; each one must already carry a LineRenderer.
    /// </summary>
    void update_line_mes()
    {
        foreach (RageSpline obj_s in object_sel)
        {
            LineRenderer lined = obj_s.gameObject.GetComponent<LineRenderer>();
            update_line(lined);
        }
    }

    /// <summary>
    /// Rebuilds a selection outline. Lines ("l" or "l_edit") follow the full spline path from 0 to
    /// 1. Other shapes trace their PolygonCollider2D points. Positions are written only when a
    /// PolygonCollider2D is present.
    /// </summary>
    void update_line(LineRenderer lineadd)
    {
        PolygonCollider2D Collider2D = lineadd.gameObject.GetComponent<PolygonCollider2D>();
        RageSpline rage = lineadd.GetComponent<RageSpline>();

        lineadd.sortingLayerName = "select";
        if (lineadd.gameObject.name == "l" || lineadd.gameObject.name == "l_edit")
        {
            RageSpline.RageVertex[] splits = rage.GetSplits(rage.GetVertexCount(), 0f, 1f);
            lineadd.positionCount = splits.Length;
            if (Collider2D)
            {
                for (int i = 0; i < splits.Length; i++)
                {
                    lineadd.SetPosition(i, new Vector3(splits[i].position.x, splits[i].position.y, 0f));
                }
            }
        }
        else
        {
            int i = 0;
            if (Collider2D)
            {
                lineadd.positionCount = Collider2D.points.Length;
                foreach (Vector2 p in Collider2D.points)
                {
                    lineadd.SetPosition(i, new Vector3(p.x, p.y, 0.0f));
                    i++;
                }
            }
        }
        // While a shape is being created, non-line shapes switch to the open split range, so their
        // outline omits the closing edge. Lines keep the full range through the override just
        // after.
        if (CreateObj == 1 && count > 0)
        {
            RageSpline.RageVertex[] splits = rage.GetSplits(rage.GetVertexCount() - Mathf.FloorToInt(rage.GetVertexCount() * 1f / rage.GetPointCount()), 0f, 1f - (1f / rage.GetPointCount())); if (lineadd.gameObject.name == "l" || lineadd.gameObject.name == "l_edit")
            {
                splits = rage.GetSplits(rage.GetVertexCount(), 0f, 1f);
            }
            lineadd.positionCount = splits.Length;
            if (Collider2D)
            {
                for (int i = 0; i < splits.Length; i++)
                {
                    lineadd.SetPosition(i, new Vector3(splits[i].position.x, splits[i].position.y, 0f));
                }
            }
        }
    }

    /// <summary>
    /// Outlines the mesh bounds as a rectangle: five positions, the last repeating the first to
    /// close it. The LineRenderer must already have at least five positions.
    /// </summary>
    void update_line_old(LineRenderer lineadd)
    {
        Mesh mesh = lineadd.gameObject.GetComponent<MeshFilter>().mesh;
        lineadd.SetPosition(0, new Vector3(mesh.bounds.min.x, mesh.bounds.max.y, 0.0f));
        lineadd.SetPosition(1, new Vector3(mesh.bounds.max.x, mesh.bounds.max.y, 0.0f));
        lineadd.SetPosition(2, new Vector3(mesh.bounds.max.x, mesh.bounds.min.y, 0.0f));
        lineadd.SetPosition(3, new Vector3(mesh.bounds.min.x, mesh.bounds.min.y, 0.0f));
        lineadd.SetPosition(4, new Vector3(mesh.bounds.min.x, mesh.bounds.max.y, 0.0f));
        lineadd.widthMultiplier = line_size * MainCamera.transform.localScale.x;
        lineadd.startWidth = line_size * MainCamera.transform.localScale.x;
        lineadd.endWidth = line_size * MainCamera.transform.localScale.x;
    }

    //Выделление объекта, добавление линии, перемещение на передний план, добавление элементов управления.
    void sel_all_objects()
    {
        bool boolin = true;
        isSelecting = true;
        if (CreateObj == 0)
        {
            MenuObject.SetActive(true);
        }

        find_light = false;
        find_switch = false;
        find_object = false;
        find_text = false;



        // Reads the group of the most recently added object, so object_sel must not be empty here.
        // A positive group id replaces that entry with every member of all_group[g_id].g, looked
        // up in all_object by id.
        int g_id = object_sel[object_sel.Count - 1].group;
        if (g_id > 0)
        {
            object_sel.RemoveAt(object_sel.Count - 1);

            foreach (int rs_id in all_group[g_id].g)
            {
                object_sel.Add(all_object[rs_id]);
            }

        }

        foreach (RageSpline rs in object_sel)
        {
            Renderer rendererObj = rs.GetComponent<Renderer>();

            // Objects named "s" or "w" go back under Special and all others under Objects. Each
            // sibling index is set to its sortingOrder so hierarchy order matches draw order. The
            // bounds centres are summed into groupVectors.
            if (rs.gameObject.name == "s" | rs.gameObject.name == "w")
            {
                rs.gameObject.transform.parent = Special.transform;
            }
            else
            {
                rs.gameObject.transform.parent = Objects.transform;
            }
            rs.transform.SetSiblingIndex(rendererObj.sortingOrder);

            groupVectors += rendererObj.bounds.center;
            if (rs.name == "s")
            {
                find_light = true;
            }
            if (rs.name == "w")
            {
                find_switch = true;
            }
            if (rs.name == "t")
            {
                find_text = true;
            }
            if (rs.name == "b" | rs.name == "c" | rs.name == "p" | rs.name == "l")
            {
                find_object = true;
            }
        }


        // Transform buttons are disabled by kind. Lights mixed with objects or switches lose
        // physics and scale. Any switch loses rotate and scale. Any light or text loses scale.
        // cancel_select_object turns them all back on.
        if (find_light == boolin && (find_object == boolin || find_switch == boolin))

        {
            b["Button_physic"].interactable = false;
            b["Button_scale"].interactable = false;
        }
        if (find_switch == true)
        {
            b["Button_rotate"].interactable = false;
            b["Button_scale"].interactable = false;
        }
        if (find_switch == boolin && (find_object == boolin || find_light == boolin))
        {
            b["Button_rotate"].interactable = false;
            b["Button_scale"].interactable = false;
        }
        if (find_light == boolin || find_text == boolin)
        {
            b["Button_scale"].interactable = false;
        }

        // The joint bounding box comes from every renderer's min and max, sorted, taking the first
        // and last. Bounds x [0,2] and [1,5] give minx 0 and maxx 5, so the centre x is 5 − 2.5 =
        // 2.5.
        float minx = 0, maxx = 0, miny = 0, maxy = 0;
        List<float> x_num = new List<float> { };
        List<float> y_num = new List<float> { };

       

        foreach (RageSpline rs in object_sel)
        {
            Renderer rendererObj = rs.GetComponent<Renderer>();
            x_num.Add(rendererObj.bounds.min.x);
            x_num.Add(rendererObj.bounds.max.x);

            y_num.Add(rendererObj.bounds.min.y);
            y_num.Add(rendererObj.bounds.max.y);
        }

        x_num.Sort();
        y_num.Sort();

        minx = x_num[0];
        maxx = x_num[x_num.Count - 1];
        miny = y_num[0];
        maxy = y_num[y_num.Count - 1];

        float wid = maxx - minx;
        float hei = maxy - miny;
        float wid_cent = wid * 0.5f;
        float hei_cent = hei * 0.5f;
        float cent_pos_x = maxx - wid_cent;
        float cent_pos_y = maxy - hei_cent;




        if (object_sel.Count != 0)
        {
            // z comes from the average of the bounds centres, while x and y are replaced by the
            // bounding box centre. Drag.reset is set to false only when Centr is already at that
            // exact position.
            Vector3 GroupVector = groupVectors / object_sel.Count;
            GroupVector.x = cent_pos_x;
            GroupVector.y = cent_pos_y;
            if (Centr.transform.position == GroupVector)
            {
                Drag.reset = false;
            }
            Centr.transform.position = GroupVector;
        }
        // groupVectors is a field that the loop above adds to, so it must be zeroed here or the
        // next selection would include stale sums.
        groupVectors = new Vector3(0, 0, 0);

        foreach (RageSpline rs in object_sel)
        {

            // Only unlocked objects are parented to Centr, so moving, rotating or scaling Centr
            // carries them along while locked ones stay put.
            if (rs.locked == 0)
            {
                rs.gameObject.transform.SetParent(Centr.transform);
            }

            // The colour button and lockObj are overwritten for each object, so with several
            // selected the last one in object_sel decides both.
            ColorButton.color = rs.fillColor1;
            if (rs.gameObject.name == "l" || rs.gameObject.name == "l_edit"){ColorButton.color = rs.outlineColor1;}

            lockObj = rs.locked; 
            load_lock_object();
        

            print("scscs " + rs.gameObject.GetComponent<LineRenderer>());
            // The outline LineRenderer is added only once per object. It works in local space,
            // white or 0.7 grey when locked, with width 0.3. Its positions come from update_line.
            if (rs.gameObject.GetComponent<LineRenderer>() == null)
            {
                print("new line ");
                LineRenderer lined = rs.gameObject.AddComponent<LineRenderer>();
                lined.material = new Material(Shader.Find("Sprites/Default"));
                lined.useWorldSpace = false;
                lined.startColor = Color.white;
                lined.endColor = Color.white;
                if (rs.locked == 1)
                {
                    lined.startColor = new Color(0.7f, 0.7f, 0.7f);
                    lined.endColor = new Color(0.7f, 0.7f, 0.7f);
                }
                lined.startWidth = 0.3f;
                lined.endWidth = 0.3f;
                lined.numCapVertices = 10;
                if (rs.gameObject.name == "l")
                {
                    
                    update_line(lined);
                }
                else
                {
                    // The position count preset here is replaced by update_line, which sets it
                    // from the splits or collider points.
                    lined.positionCount = rs.vertexCount + 1;
                    update_line(lined);
                }

            }

        }
    }
   

    /// <summary>
    /// Reverses sel_all_objects. It re-enables the buttons, returns each object to Special or
    /// Objects in draw order, removes its outline and resets Centr's scale, then empties
    /// object_sel. Destroy is deferred to the end of the frame, so the outline components still
    /// exist until then.
    /// </summary>
    void cancel_select_object()
    {
        b["Button_physic"].interactable = true;
        b["Button_rotate"].interactable = true;
        b["Button_scale"].interactable = true;
        isSelecting = false;
        foreach (RageSpline rs in object_sel)
        {
            Renderer rendererObj = rs.GetComponent<Renderer>();
            if (rs.gameObject.name == "s" | rs.gameObject.name == "w")
            {
                rs.gameObject.transform.parent = Special.transform;
            }
            else
            {
                rs.gameObject.transform.parent = Objects.transform;
            }
            rs.transform.SetSiblingIndex(rendererObj.sortingOrder);
            Destroy(rs.gameObject.GetComponent<LineRenderer>());
        }
        // The scale reset comes after the objects are detached. Reparenting keeps their world
        // transform, so they keep any size Centr gave them.
        Centr.transform.localScale = new Vector3(1, 1, 1);
        object_sel.Clear();
        CancelSelect();
        MenuObject.SetActive(false);
        SendMessage("OrderReset");
    }



    /// <summary>
    /// Detaches every selected object and resets Centr's scale, then runs sel_all_objects to
    /// recompute the centre from the current bounds. Existing outlines are kept, because
    /// sel_all_objects only adds missing ones.
    /// </summary>
    void reset_centr()
    {
        foreach (RageSpline rs in object_sel)
        {
            Renderer rendererObj = rs.GetComponent<Renderer>();
            if (rs.gameObject.name == "s" | rs.gameObject.name == "w")
            {
                rs.gameObject.transform.parent = Special.transform;
            }
            else
            {
                rs.gameObject.transform.parent = Objects.transform;
            }
            rs.transform.SetSiblingIndex(rendererObj.sortingOrder);

        }
        Centr.transform.localScale = new Vector3(1, 1, 1);
        sel_all_objects();
        print("RESET CENTR");

    }



    /// <summary>
    /// Selects a hit object only when its tag is "drag" or "Untagged", draw_line is true, it has a
    /// RageSpline and its layer equals the current depth.
    /// </summary>
    void select_object(GameObject hitray)
    {
        if (hitray.tag == "drag" || hitray.tag == "Untagged")
        {
            if (draw_line)
            {
                RageSpline rs = hitray.GetComponent<RageSpline>();
                if (rs != null)
                {
                    if ((int)GB.Depth == rs.layer)
                    {
                        isSelecting = true;
                        // Without Left Shift the previous selection is released first.
                        // DestroyImmediate removes the outlines at once, so sel_all_objects sees
                        // them missing and adds fresh ones, even when the same object is selected
                        // again. With Shift the new object joins the existing selection.
                        if (Input.GetKey(KeyCode.LeftShift) == false)
                        {
                            foreach (RageSpline obj_s in object_sel)
                            {
                                Renderer rendererObj = obj_s.GetComponent<Renderer>();
                                if (obj_s.gameObject.name == "s" | obj_s.gameObject.name == "w")
                                {
                                    obj_s.gameObject.transform.parent = Special.transform;
                                }
                                else
                                {
                                    obj_s.gameObject.transform.parent = Objects.transform;
                                }
                                obj_s.transform.SetSiblingIndex(rendererObj.sortingOrder);
                                DestroyImmediate(obj_s.gameObject.GetComponent<LineRenderer>());
                            }
                            Centr.transform.localScale = new Vector3(1, 1, 1);
                            object_sel.Clear();
                        }
                        CancelSelect();

                        object_sel.Add(rs);
                        sel_all_objects();
                        print("sel obj 1");

                        // The new outline starts at width zero; beganCircle, beganLine and
                        // CreatePolygon set a visible width right after calling this.
                        LineRenderer lined = rs.gameObject.GetComponent<LineRenderer>();
                        lined.widthMultiplier = 0.0f;
                        lined.startWidth = 0.0f;
                        lined.endWidth = 0.0f;
                        update_line(lined);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Picks one hit from the raycast. hits must not be empty, because hits[0] is the default. The
    /// score starts at order 0 and z 999.
    /// </summary>
    RaycastHit2D GetObjectTap(RaycastHit2D[] hits)
    {
        RaycastHit2D hit = hits[0];
        int find_layer = 0;
        float find_z = 999.0f;



        foreach (RaycastHit2D hit_c in hits)
        {
            if (!end_find)
            {
                RageSpline rs = hit_c.collider.GetComponent<RageSpline>();
                if (rs != null)
                {
                    var rendererObj = rs.GetComponent<Renderer>();
                    // A RageSpline hit wins when it is no further in z than the current best and
                    // has a higher sortingOrder. Objects at order 0 can never win by this rule.
                    if (hit_c.collider.transform.position.z <= find_z && rendererObj.sortingOrder > find_layer)
                    {

                        find_layer = rendererObj.sortingOrder;
                        hit = hit_c;
                        find_z = hit_c.collider.transform.position.z;

                    }
                }
            }
            // Point or handle colliders, and objects named "w" or "s", take over immediately.
            // end_find then stops the scoring for the rest of the loop, although later matching
            // hits still replace this one.
            if (hit_c.collider.name.Contains("Point") || hit_c.collider.name.Contains("Handle") || hit_c.collider.name == "w" || hit_c.collider.name == "s")
            {
                hit = hit_c;
                end_find = true;
            }
        }

        // Unless such a hit was found, the hit with the lowest z wins. For A (z 0, order 5) and B
        // (z −1, order 2), the first loop keeps A and this loop switches to B.
        foreach (RaycastHit2D hit_c in hits)
        {
            if (!end_find)
            {
                if (hit_c.collider.transform.position.z < find_z)
                {
                    find_z = hit_c.collider.transform.position.z;
                    hit = hit_c;
                }
            }

        }

        // end_find is a field and is reset so the next call starts scoring again.
        end_find = false;

        return hit;
    }

    /// <summary>
    /// Each edit name maps to its type letter for add_obj; any other name adds nothing. The tap
    /// state is reset only while the select tool is active, and the drawing menu and width control
    /// are hidden in every case.
    /// </summary>
    public void endObject(GameObject selobject)
	{
        if (selobject.name == "p_edit")
		{
			add_obj("p");
		}
        if (selobject.name == "b_edit")
        {           
			add_obj("b");
		} 
		if (selobject.name == "c_edit")
		{
			add_obj("c");
		}   
		if (selobject.name == "l_edit")
		{
			add_obj("l");
		} 			   
         draw_line = true;
        if (GB.tool == "select")
        {
            AddPoint = 0;
            CreateObj = 0;
        }
		MenuDraw.SetActive(false);
        SendMessage("hide_width");
	}

	/// <summary>
	/// A coroutine: it waits for the end of the frame so ReadPixels captures the finished screen.
	/// It then takes the pixel under the mouse as the colour, and the temporary texture is
	/// destroyed afterwards.
	/// </summary>
	private System.Collections.IEnumerator sshot()
	{
		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		yield return new WaitForEndOfFrame();
		tex.ReadPixels(new Rect(0,0,Screen.width,Screen.height), 0, 0); 
		tex.Apply();

        Color pixel_color = tex.GetPixel((int)Input.mousePosition.x, (int)Input.mousePosition.y);
         
		ColorButton.color = pixel_color; 
		SendMessage ("LoadChangeColor");
		Destroy (tex);
    }

    /// <summary>
    /// Fill colour is the default. Lines use their outline colour instead, and "s" objects take the
    /// colour of their SFLight.
    /// </summary>
    void pick_object_color(RageSpline rs)
    {
        ColorButton.color = rs.GetFillColor1();
        if (rs.gameObject.name == "l" || rs.gameObject.name == "l_edit") { ColorButton.color = rs.GetOutlineColor1(); }
        if (rs.gameObject.name == "s") { ColorButton.color = rs.gameObject.GetComponent<SFLight>().color; }
       
        SendMessage("LoadChangeColor");
        SendMessage("ValueChangeColor");
    }

	/// <summary>
	/// Remembers which text object is being edited, loads the text of its child TextMesh into the
	/// keyboard field, then turns on the blur and shows the keyboard group.
	/// </summary>
	public void edit_text(GameObject textEdit)
	{
        print("textEdit");
		textEditSel = textEdit;
		KeyboardText.text = textEdit.GetComponentInChildren<TextMesh>().text;
		this.GetComponent<RapidBlurEffect>().enabled = true;
		KeyboardTextGroup.SetActive(true);


    }


}
