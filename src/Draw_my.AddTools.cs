/*
 * Switches the editor between drawing tools and creates new objects when a drawing starts. Tool
 * handlers write GB.tool, clear GB.pointMarker, set AddPoint and sometimes CreateObj, highlight
 * the chosen button and close any object still held in GB.Rage through endObject. The shape and
 * switch buttons keep the last chosen subtype as their sprite, and sel_draw and trigger_switch
 * read that sprite's name back to restore the tool. The began methods run from the finger handlers
 * that OnEnable hooks to LeanTouch: each creates its object at mousePos, leaves it in GB.Rage,
 * selects it and gives it an id.
 */
using System;
using System.Collections.Generic;
using Lean;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Random = System.Random;
using UnityEngine.SceneManagement;
using Object = System.Object;


public partial class Draw_my : MonoBehaviour
{
    /// <summary>
    /// With open_draw set, the preset button takes the current colour. Otherwise the preset's
    /// colour becomes the current colour, and LoadChangeColor and ValueChangeColor are sent;
    /// SendMessage calls them on every script of this GameObject that has a method with that name.
    /// </summary>
    public void sel_preset_c6()
    {
        if (open_draw)
        {
            b["Button_preset_c6"].GetComponent<Image>().color = ColorButton.color;
        }
        else
        {
            ColorButton.color = b["Button_preset_c6"].GetComponent<Image>().color;
            this.SendMessage("LoadChangeColor");
            this.SendMessage("ValueChangeColor");
        }
        
    }
    /// <summary>
    /// Shows the shape submenu only when open_draw is set. It picks the tool from the sprite now on
    /// the draw button, so a tap repeats the last shape chosen through add_polygon, add_box,
    /// add_line or add_circle. A sprite name that matches none of the four leaves GB.tool as it
    /// was, but the button is still highlighted.
    /// </summary>
    public void sel_draw()
    {
        MenuAddObj_false();
        MenuAddObj.SetActive(open_draw);
        
        Image img = b["Button_draw"].GetComponent<Image>();
        // Polygon and line set CreateObj to 1, which OnFingerTap needs before a tap appends
        // vertices. Box and circle leave it unchanged and are started only from a drag.
        if (img.sprite.name == "polygon")
        {
            GB.tool = "polygon";
            GB.pointMarker.Clear();
            AddPoint = 1;
            CreateObj = 1;
        }

        if (img.sprite.name == "rect_b")
        {
            GB.tool = "box";
            GB.pointMarker.Clear();
            AddPoint = 1;
        }
        if (img.sprite.name == "line_b")
        {
            GB.tool = "line";
            GB.pointMarker.Clear();
            AddPoint = 1;
            CreateObj = 1;
        }

        if (img.sprite.name == "CircleButton")
        {
            GB.tool = "circle";
            GB.pointMarker.Clear();
            AddPoint = 1;
        }
        
        
        set_color(b["Button_draw"]);
        // The label image gets the same tint that every shape tool handler applies.
        str_image.color = new Color32(255, 198, 00, 255);
   
        // A UnityEngine.Object tests false when it is null or destroyed, so endObject only runs
        // for a live object still held from earlier drawing.
        if(GB.Rage) {
           
            endObject(GB.Rage.gameObject);
         
        }
    }
    
    /// <summary>
    /// Hides both submenus. The tool handlers call it directly or through Invoke by name, which
    /// depends on this exact method name.
    /// </summary>
    public void MenuAddObj_false()
    {
       MenuAddObj.SetActive(false);
       MenuAddSwitch.SetActive(false);
    }
    
    /// <summary>
    /// Besides setting the tool state, stores the polygon sprite on the draw button so sel_draw can
    /// restore this tool later; sel_draw compares against the loaded sprite's name.
    /// </summary>
    public void add_polygon()
    {
        // MenuDraw_false runs after 0.01 s and the submenus close after 0.1 s, so the menus stay
        // on screen until then.
        Invoke("MenuDraw_false",0.01f);
        GB.tool = "polygon";
        set_color(b["Button_polygon"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        CreateObj = 1;
        Image img = b["Button_draw"].GetComponent<Image>();
        // Resources.Load returns null for a missing path, and a null sprite would make the name
        // check in sel_draw throw.
        img.sprite=Resources.Load("Sprites/polygon", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false",0.1f);
        set_color(b["Button_draw"]);
        str_image.color = new Color32(255, 198, 00, 255);
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
    }
  
    
    /// <summary>
    /// Same steps as add_polygon for the box tool, except that CreateObj is not set; beganBox
    /// clears it itself when the drag starts.
    /// </summary>
    public void add_box()
    {
        GB.tool = "box";
        set_color(b["Button_box"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
         Image img = b["Button_draw"].GetComponent<Image>();
        img.sprite=Resources.Load("Sprites/rect_b", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false",0.1f);
        set_color(b["Button_draw"]);
        str_image.color = new Color32(255, 198, 00, 255);
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
        
    }
    
    /// <summary>
    /// Like polygon, the line tool sets CreateObj so that taps append vertices, which OnFingerTap
    /// passes to beganLine.
    /// </summary>
    public void add_line()
    {
        GB.tool = "line";
        set_color(b["Button_line"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        CreateObj = 1;
        Image img = b["Button_draw"].GetComponent<Image>();
        img.sprite=Resources.Load("Sprites/line_b", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false",0.1f);
        set_color(b["Button_draw"]);
        str_image.color = new Color32(255, 198, 00, 255);
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
    }
    
    /// <summary>
    /// The circle is drawn by a drag through beganCircle and update_circle, so CreateObj is not
    /// set.
    /// </summary>
    public void add_circle()
    {
        GB.tool = "circle";
        set_color(b["Button_circle"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        Image img = b["Button_draw"].GetComponent<Image>();
        img.sprite=Resources.Load("Sprites/CircleButton", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false",0.1f);
        set_color(b["Button_draw"]);
        str_image.color = new Color32(255, 198, 00, 255);
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
    }
    /// <summary>
    /// Light and text have no submenu sprite. The submenus close at once, and the object is made by
    /// a press through beganLight or beganText, which OnFingerDown schedules.
    /// </summary>
    public void add_light()
    {
        GB.tool = "light";
        set_color(b["Button_light"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
        MenuAddObj_false();
    }
    /// <summary>
    /// Same pattern as add_light, for the text tool.
    /// </summary>
    public void add_text()
    {
        GB.tool = "text";
        set_color(b["Button_text"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
        MenuAddObj_false();
    }
    
    /// <summary>
    /// Counterpart of sel_draw for the switch button. Its submenu opens only with open_draw set,
    /// and the tool comes from the sprite name left by the trigger_switch handlers. Only the object
    /// switch sets CreateObj.
    /// </summary>
    public void trigger_switch()
    {
        MenuAddObj_false();
        print("seldraw "+open_draw);
        MenuAddSwitch.SetActive(open_draw);
        
        
        
        Image img = b["Button_switch"].GetComponent<Image>();
        if (img.sprite.name == "switch_obj")
        {
            GB.tool = "switch object";
            GB.pointMarker.Clear();
            AddPoint = 1;
            CreateObj = 1;
        }

        if (img.sprite.name == "switch_cam")
        {
            GB.tool = "switch camera";
            GB.pointMarker.Clear();
            AddPoint = 1;
        }
        if (img.sprite.name == "switch_mission")
        {
            GB.tool = "switch mission";
            GB.pointMarker.Clear();
            AddPoint = 1;
        }

        if (img.sprite.name == "switch_checkpoint")
        {
            GB.tool = "switch checkpoint";
            GB.pointMarker.Clear();
            AddPoint = 1;
        }
        if (img.sprite.name == "switch_weather")
        {
            GB.tool = "switch weather";
            GB.pointMarker.Clear();
            AddPoint = 1;
        }
        
        
        set_color(b["Button_switch"]);
        // Tints the switch label image, not the shape label that sel_draw uses.
        str_image_switch.color = new Color32(255, 198, 00, 255);
   
        if(GB.Rage) {
           
            endObject(GB.Rage.gameObject);
         
        }
    }
    /// <summary>
    /// Chooses the object switch and stores its sprite on the switch button for trigger_switch. The
    /// submenus are closed at once and again 0.1 s later through Invoke.
    /// </summary>
    public void trigger_switch_object()
    {
        GB.tool = "switch object";
        set_color(b["Button_switch_object"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        Image img = b["Button_switch"].GetComponent<Image>();
        img.sprite=Resources.Load("Sprites/editor/switch_obj", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false",0.1f);
        set_color(b["Button_switch"]);
        str_image_switch.color = new Color32(255, 198, 00, 255);
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
        MenuAddObj_false();
    }
    /// <summary>
    /// Same steps as trigger_switch_object with the camera sprite and tool name. The mission,
    /// checkpoint and weather handlers below differ only in those two values too.
    /// </summary>
    public void trigger_switch_camera()
    {
        GB.tool = "switch camera";
        set_color(b["Button_switch_camera"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        Image img = b["Button_switch"].GetComponent<Image>();
        img.sprite=Resources.Load("Sprites/editor/switch_cam", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false",0.1f);
        set_color(b["Button_switch"]);
        str_image_switch.color = new Color32(255, 198, 00, 255);
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
        MenuAddObj_false();
    }
    public void trigger_switch_mission()
    {
        GB.tool = "switch mission";
        set_color(b["Button_switch_mission"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        Image img = b["Button_switch"].GetComponent<Image>();
        img.sprite=Resources.Load("Sprites/editor/switch_mission", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false",0.1f);
        set_color(b["Button_switch"]);
        str_image_switch.color = new Color32(255, 198, 00, 255);
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
        MenuAddObj_false();
    }
    public void trigger_switch_checkpoint()
    {
        GB.tool = "switch checkpoint";
        set_color(b["Button_switch_checkpoint"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        Image img = b["Button_switch"].GetComponent<Image>();
        img.sprite=Resources.Load("Sprites/editor/switch_checkpoint", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false",0.1f);
        set_color(b["Button_switch"]);
        str_image_switch.color = new Color32(255, 198, 00, 255);
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
        MenuAddObj_false();
    }
    public void trigger_switch_weather()
    {
        GB.tool = "switch weather";
        set_color(b["Button_switch_weather"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        Image img = b["Button_switch"].GetComponent<Image>();
        img.sprite=Resources.Load("Sprites/editor/switch_weather", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false",0.1f);
        set_color(b["Button_switch"]);
        str_image_switch.color = new Color32(255, 198, 00, 255);
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
        MenuAddObj_false();
    }

    
    /// <summary>
    /// Selection tool: closes any held object but leaves pointMarker and AddPoint as they are,
    /// unlike the drawing tools.
    /// </summary>
    public void move_point()
    {
        GB.tool = "select";
        set_color(b["Button_move"]);
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
        MenuAddObj_false();
    }
    
    /// <summary>
    /// Colour-picking tool; OnFingerTap then passes the tapped spline to pick_object_color.
    /// </summary>
    void sel_pipet()
    {
        GB.tool = "pipet";
        set_color(b["Button_pipet"]);
        if(GB.Rage) { endObject(GB.Rage.gameObject); }
        MenuAddObj_false();
    }
     /// <summary>
     /// Hooks the four LeanTouch events to this editor's finger handlers while the component is
     /// enabled. OnDisable removes the same four, so re-enabling does not add a second subscription
     /// and a disabled editor gets no finger events.
     /// </summary>
     protected virtual void OnEnable()
    {
        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerUp   += OnFingerUp;
        LeanTouch.OnFingerTap  += OnFingerTap;
        LeanTouch.OnFingerDrag += OnFingerDrag;
    }

    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerUp   -= OnFingerUp;
        LeanTouch.OnFingerTap  -= OnFingerTap;
        LeanTouch.OnFingerDrag -= OnFingerDrag;
    }
 
        
    /// <summary>
    /// Starts the rubber-band selection box, with exactly one finger and drawingLine set by
    /// OnFingerDrag. The first call builds an invisible spline named sel_box and then adds its
    /// corners and outline. count goes from 0 to 2 within that call, so later calls only reshape
    /// the box through update_boxSel.
    /// </summary>
    public void beganBoxSel()
    {
        // Drag start corner. Its z at half the depth matches the z given to every point written
        // below.
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth / 2f);
        
        if (LeanTouch.Fingers.Count == 1)
        {
            if (drawingLine)
            {
                if (count == 0) {
                    addbeganBoxSel = true;
                    boxColliderObj = new GameObject ();
                    boxColliderObj.name = "sel_box";
                    // The object sits at the origin on x and y, so its points are given directly
                    // in world coordinates.
                    boxColliderObj.transform.position = new Vector3 (0,0, GB.Depth / 2f);
                    GB.Rage = boxColliderObj.AddComponent<RageSpline> ();
                    GB.Rage.layer = (int)GB.Depth;
                    GB.Rage.SetFillColor1(ColorButton.color);
                    GB.Rage.SetFill(RageSpline.Fill.Solid);
                    GB.Rage.SetPoint(0, start_mousePos);
                    GB.Rage.SetPoint (1, (new Vector3 (mousePos.x, mousePos.y, GB.Depth / 2f)));
                    GB.Rage.VertexDensity = 1;
                    GB.Rage.SetOutline (RageSpline.Outline.None);
                    GB.Rage.SetOutlineWidth (0);
                    GB.Rage.corners = RageSpline.Corner.Beak;
                    GB.Rage.antiAliasingWidth = 0;
                    GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                    
                    GB.Rage.LockPhysicsToAppearence = true;
                    GB.Rage.RefreshMeshInEditor (true, true, false);
                    
                    boxColliderObj.AddComponent<coliss_box>();
                    Renderer rend = GB.Rage.GetComponent<Renderer>();
                    rend.sortingLayerName = "z "+GB.Rage.layer;
                    rend.sortingOrder = GB.Order;
                    print("ADD Order"+ GB.Order);
                    // Gives the box its own material so later changes do not reach other objects.
                    // With a nonzero depth the material is copied again and _Reff is set to 0.
                    rend.material = new Material( rend.material );
                    rend.material.name = "newMat";
                    if (GB.Depth != 0)
                    {
                        rend.material = new Material (rend.material);
                        rend.material.SetInt ("_Reff", 0);
                    }
                    // Kept invisible; only the LineRenderer outline added below shows the selected
                    // area.
                    GB.Rage.Visible = false;
                    // count is now 1, so the block below runs in this same call.
                    count++;
                }
                if (count == 1) 
                {
                    // Inserts points at indices 1 and 2 at the finger, so the spline has the
                    // corners 0 to 3 that update_boxSel overwrites; count ends at 2.
                    GB.Rage.AddPoint (count, (new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z)));
                    GB.Rage.SetInControlPositionWorldSpace (count, new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                    count++;
                    GB.Rage.AddPoint (count, (new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z)));
                    GB.Rage.SetInControlPositionWorldSpace(count, new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                    
                    GB.Rage.RefreshMesh ();
                    GB.Rage.RefreshMeshInEditor (true, true, false);
                    draw_line = true;
                    
                 
                    // A trigger collider with a kinematic Rigidbody2D reports overlaps to trigger
                    // callbacks without being pushed by physics. In 2D, at least one of two
                    // touching colliders needs a Rigidbody2D for those callbacks.
                    GB.Rage.PhysicsIsTrigger = true;
                    GB.Rage.gameObject.AddComponent<Rigidbody2D>();
                    GB.Rage.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic ;

                    LineRenderer lineRenderer = GB.Rage.gameObject.AddComponent<LineRenderer> ();
                    lineRenderer.material = new Material (Shader.Find ("Sprites/Default"));
                    lineRenderer.useWorldSpace = false;
                    lineRenderer.startColor = Color.white;
                    lineRenderer.endColor = Color.white;
                    lineRenderer.startWidth = 0.3f;
                    lineRenderer.endWidth = 0.3f;
                    lineRenderer.numCapVertices = 10;
                    // Uses one more position than the spline has vertices; update_line fills them
                    // in.
                    lineRenderer.positionCount = GB.Rage.vertexCount+1;
                    update_line (lineRenderer);
                    // These widths replace the 0.3 set above and scale with the camera: with
                    // line_size 0.1 and a camera x scale of 5, the outline is 0.5 wide.
                    lineRenderer.widthMultiplier =  line_size* MainCamera.transform.localScale.x;
                    lineRenderer.startWidth =  line_size* MainCamera.transform.localScale.x;
                    lineRenderer.endWidth =  line_size * MainCamera.transform.localScale.x;
                    lineRenderer.sortingLayerName = "select";
                }
                update_boxSel();
            }
        }
    }
    
    
    
    /// <summary>
    /// Starts a box from a drag. The first call creates a visible spline named b_edit at the
    /// current depth, with its sorting order, id and physics values, and then adds corners and
    /// selects it. Draw = 1 lets OnFingerDrag call update_box on later drag events, and CreateObj =
    /// 0 keeps taps from appending polygon vertices.
    /// </summary>
    public void beganBox()
    {
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth / 2f);
        
        if (LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            CreateObj = 0;
            {
                if (count == 0) {
                    boxColliderObj = new GameObject ();
                    boxColliderObj.name = "b_edit";
                    boxColliderObj.transform.position = new Vector3 (0,0, GB.Depth / 2f);
                    GB.Rage = boxColliderObj.AddComponent<RageSpline> ();
                    GB.Rage.layer = (int)GB.Depth;
                    GB.Rage.SetFillColor1(ColorButton.color);
                    GB.Rage.SetFill(RageSpline.Fill.Solid);
                    GB.Rage.SetPoint(0, start_mousePos);
                    GB.Rage.SetPoint (1, (new Vector3 (mousePos.x, mousePos.y, GB.Depth / 2f)));
                    GB.Rage.VertexDensity = 1;
                    GB.Rage.SetOutline (RageSpline.Outline.None);
                    GB.Rage.SetOutlineWidth (0);
                    GB.Rage.corners = RageSpline.Corner.Beak;
                    GB.Rage.antiAliasingWidth = 0;
                    GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                    
                    GB.Rage.LockPhysicsToAppearence = true;
                    GB.Rage.RefreshMeshInEditor (true, true, false);
                    Renderer rend = GB.Rage.GetComponent<Renderer>();
                    rend.sortingLayerName = "z "+GB.Rage.layer;
                    rend.sortingOrder = GB.Order;
                    print("ADD Order"+ GB.Order);
                    editorF.LightZ(GB.Rage.layer, rend);
                    rend.material = new Material( rend.material );
                    rend.material.name = "newMat";
                    if (GB.Depth != 0)
                    {
                        rend.material = new Material (rend.material);
                        rend.material.SetInt ("_Reff", 0);
                    }
                    // Mass 0, friction 10 and bounce 0 are stored on the spline; the collider's
                    // own PhysicsMaterial2D is set separately below.
                    GB.Rage.mass = 0;
                    GB.Rage.friction = 10;
                    GB.Rage.bounce = 0;
                    // Each new box takes the current order and then advances it, so the next
                    // object sorts above this one.
                    GB.Order++;
                    GB.Rage.id = GetId(GB.Rage);
                    count++;
                }
                if (count == 1) 
                {
                    GB.Rage.AddPoint (count, (new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z)));
                    GB.Rage.SetInControlPositionWorldSpace (count, new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                    count++;
                    GB.Rage.AddPoint (count, (new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z)));
                    GB.Rage.SetInControlPositionWorldSpace(count, new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                    
                    GB.Rage.RefreshMesh ();
                    GB.Rage.RefreshMeshInEditor (true, true, false);
                    draw_line = true;
                    
                    // select_object is expected to add the LineRenderer fetched next; GetComponent
                    // returns null without it, and the width lines would throw.
                    select_object(boxColliderObj);
                    
                    
                
                    LineRenderer lineRenderer = GB.Rage.gameObject.GetComponent<LineRenderer> ();
                    lineRenderer.widthMultiplier =   line_size* MainCamera.transform.localScale.x;
                    lineRenderer.startWidth =  line_size* MainCamera.transform.localScale.x;
                    lineRenderer.endWidth =   line_size* MainCamera.transform.localScale.x;
                    lineRenderer.sortingLayerName = "select";
                   
                    // A new material with friction 1 and bounciness 0 goes on the
                    // PolygonCollider2D that SetPhysics(Polygon) is relied on to have created.
                    PhysicsMaterial2D pMaterial = new PhysicsMaterial2D();
                    pMaterial.name="m";
                    pMaterial.friction = 1;
                    pMaterial.bounciness= 0;
                    PolygonCollider2D poly = GB.Rage.GetComponent<PolygonCollider2D> ();
                 
                   
                    poly.sharedMaterial = pMaterial;
                   
                }
                // Runs on every call, and after the first call it is the only step because count
                // is then 2. It does nothing until the finger differs from the start on both axes.
                update_box();
            }
        }
    }

    /// <summary>
    /// Places a light at the finger when one finger is down; OnFingerDown schedules this 0.1 s
    /// after a press. It relies on CreateLight leaving the new object in GB.Rage, which is then
    /// selected and given its id.
    /// </summary>
    public void beganLight()
    {
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth / 2f);
        
        if (LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            editorF.CreateLight((mousePos.x), (mousePos.y),0, ColorButton.color,20,20, 0, 1, 0, Objects.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
            
        }
    }
    
    /// <summary>
    /// Same flow for text, which is placed at half the depth with the current order and starts with
    /// the content Text.
    /// </summary>
    public void beganText()
    {
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth / 2f);
        
        if (LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            editorF.CreateText(new Vector3(mousePos.x, mousePos.y, GB.Depth / 2f), 0, ColorButton.color, "Text", (int)GB.Depth, GB.Order, 0,
                Objects.transform, 0, 10, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
            
        }
    }
    
    /// <summary>
    /// Places a switch. Five trigger lists are built and only the object list gets one default
    /// entry, with m = 0. Unlike the other switch creators, this one passes half the depth as z
    /// instead of 0.
    /// </summary>
    public void beganSwitchObj()
    {
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth / 2f);
        
        if (LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            List<objects_trigger> objects = new  List<objects_trigger>();
            objects_trigger object_ = new objects_trigger();
            object_.m = 0;
            objects.Add(object_);
            List<camera_trigger> camera = new List<camera_trigger>();
            List<mission_trigger> mission = new List<mission_trigger>();
            List<checkpoint_trigger> checkpoint = new List<checkpoint_trigger>();
            List<weather_trigger> weather = new List<weather_trigger>();
            print("sss "+objects);
            editorF.CreateSwitch((mousePos.x), (mousePos.y),GB.Depth / 2f, ColorButton.color,
                0,0,0, 
                0, 0, objects, camera, mission, checkpoint, weather, Objects.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
            
        }
    }
    /// <summary>
    /// Camera switch: only the camera list gets an entry, with v = (0, 0, -1) and f = 0; the other
    /// lists are empty.
    /// </summary>
    public void beganSwitchCam()
    {
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth / 2f);
        
        if (LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            List<objects_trigger> objects = new  List<objects_trigger>();
            List<camera_trigger> camera = new List<camera_trigger>();
            camera_trigger camera_ = new camera_trigger();
            camera_.v = new Vector3(0,0,-1);
            camera_.f = 0;
            camera.Add(camera_);
            List<mission_trigger> mission = new List<mission_trigger>();
            List<checkpoint_trigger> checkpoint = new List<checkpoint_trigger>();
            List<weather_trigger> weather = new List<weather_trigger>();
            print("sss "+camera[0].v);
            editorF.CreateSwitch((mousePos.x), (mousePos.y),0, ColorButton.color,
                0,0,0, 
                0, 0, objects, camera, mission, checkpoint, weather, Objects.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }
    /// <summary>
    /// Mission switch: one mission entry with n = 0, and the other lists empty.
    /// </summary>
    public void beganSwitchMission()
    {
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth / 2f);
        
        if (LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            List<objects_trigger> objects = new  List<objects_trigger>();
            List<camera_trigger> camera = new List<camera_trigger>();
            List<mission_trigger> mission = new List<mission_trigger>();
            mission_trigger mission_ = new mission_trigger();
            mission_.n = 0;
            mission.Add(mission_);
            List<checkpoint_trigger> checkpoint = new List<checkpoint_trigger>();
            List<weather_trigger> weather = new List<weather_trigger>();
            
            print("sss "+mission[0].n);
            editorF.CreateSwitch((mousePos.x), (mousePos.y),0, ColorButton.color,
                0,0,0, 
                0, 0, objects, camera, mission, checkpoint, weather, Objects.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }
    /// <summary>
    /// Checkpoint switch: one checkpoint entry with n = 0, and the other lists empty.
    /// </summary>
    public void beganSwitchCheckpoint()
    {
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth / 2f);
        
        if (LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            List<objects_trigger> objects = new  List<objects_trigger>();
            List<camera_trigger> camera = new List<camera_trigger>();
            List<mission_trigger> mission = new List<mission_trigger>();
            List<checkpoint_trigger> checkpoint = new List<checkpoint_trigger>();
            checkpoint_trigger checkpoint_ = new checkpoint_trigger();
            checkpoint_.n = 0;
            checkpoint.Add(checkpoint_);
            List<weather_trigger> weather = new List<weather_trigger>();

            editorF.CreateSwitch((mousePos.x), (mousePos.y),0, ColorButton.color,
                0,0,0, 
                0, 0, objects, camera, mission, checkpoint, weather, Objects.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);

        }
    }
    /// <summary>
    /// Weather switch: one weather entry with t = 0. The lists are declared in a different order,
    /// but the call passes them in the same parameter order as the others.
    /// </summary>
    public void beganSwitchWeather()
    {
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth / 2f);
        
        if (LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            List<objects_trigger> objects = new  List<objects_trigger>();
            List<camera_trigger> camera = new List<camera_trigger>();
            List<weather_trigger> weather = new List<weather_trigger>();
            weather_trigger weather_ = new weather_trigger();
            weather_.t = 0;
            weather.Add(weather_);
            List<mission_trigger> mission = new List<mission_trigger>();
            List<checkpoint_trigger> checkpoint = new List<checkpoint_trigger>();
            editorF.CreateSwitch((mousePos.x), (mousePos.y),0, ColorButton.color,
                0,0,0, 
                0, 0, objects, camera, mission, checkpoint, weather, Objects.transform, true, 0);
            select_object(GB.Rage.gameObject);
            GB.Rage.id = GetId(GB.Rage);
        }
    }
   
    
    
}
