/*
 * Runs the level editor for a 2D scene made of RageSpline shapes, with shapes under the Objects
 * root and switches and lights under the Special root. Save walks both roots and writes each
 * element's transform, colour and properties into SaveJSON, then stores it as LZMA-compressed
 * UTF-8 JSON. Load reverses that, then either rebuilds editable objects or, when GBgame.load_level
 * is set, builds physics objects. The toolbar handlers share counters such as showRotate and
 * showColor; CancelSelect zeroes them, so each button press alternately opens and closes its
 * panel. Many panels and helpers are reached through SendMessage on this same GameObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SplineMesh;
using TouchControlsKit;
public partial class Draw_my : MonoBehaviour
{
    bool open_draw = true;
    public Text text_tool;
    public GameObject Pogoda;
    public ParticleSystemRenderer Star;
    public GameObject line_add;
    public GameObject Objects;
    public GameObject CopyObj;
    public GameObject Special;
    public Camera MainCamera;
    public GameObject MenuObject;
    public GameObject MenuDraw;
    public GameObject Missions;
    public GameObject MenuAddObj;
    public GameObject MenuAddSwitch;
    public Light PointLight;
    public Button[] MenuButtons;
    public Image str_image;
    public Image str_image_switch;
    public Image ColorButton;
    public Image ColorButtonStroke;
    public Slider DEPTH;
    /// <summary>
    /// Holds labels for the depth slider; nothing in this file reads or writes it.
    /// </summary>
    Text[] text_DEPTH;
    bool isSelecting = false;
    public List<Vector3> pointsList;
    public LineRenderer line;
    public LineRenderer lineDraw;
    Ray ray;
    RaycastHit hit;
    float distance_st = 0;
    float hypotenuse;
    float hypotenuse2;
    /// <summary>
    /// Kept for the scale gesture; nothing in this file reads or writes it.
    /// </summary>
    private Vector3 sav_scale = default(Vector3);
    float baseAngle;
    public static Vector3 mousePos;
    public static Vector3 mousePos_no_grid;
    int fingersCount;
    bool draw_line = false;
    public Camera inputCamera;
    public int Draw = 0;
    public int CreateObj = 0;
    public int EditPoint = 0;
    public int count = 0;
    int drag = 0;
    public GameObject boxColliderObj;
    public PolygonCollider2D Collider2D;
    public SaveClass SaveJSON = new SaveClass();
    /// <summary>
    /// Toolbar buttons looked up by name, for example "Button_rotate" and "Button_move", so tool
    /// handlers can highlight them through set_color.
    /// </summary>
    Dictionary<string, Button> b = new Dictionary<string, Button>();
    public MeshFilter mfil;
    private float posX;
    private float posY;
    public Vector3 pos_move;
    public Material grid;
    public GameObject Centr;
    public GameObject KeyboardGroup;
    public GameObject KeyboardTextGroup;
    public InputField KeyboardText;
    public GameObject CanvasMenu;
    public GameObject SettingMenu;
    public GameObject MenuHelp;
    public GameObject MenuHelpMobile;
    public GameObject MenuCamera;
    public GameObject MenuPhoto;
    public Image ImagePhoto;
    public Text ImageText;
    public GameObject SpacePhoto;
    public GameObject LevelUpload;
    public string json;
    bool drawingLine;

    //CAMERA//

    public GameObject PlayerObj;
    public GameObject Finish;


    //LEVEL//
    public LevelName TestLev;
    int sav_id;
    public Transform parMission;

    int sav_id_gr = 0;
 
    JointMotor2D jm;
    
 
    Vector3 groupVectors;
     /// <summary>
     /// Each toolbar toggle keeps its own counter. A handler raises its counter to 1 when its panel
     /// opens, and CancelSelect resets all of them to 0.
     /// </summary>
     int showRotate=0;
    int showScale=0;
    int showColor=0;
    int showPhysic = 0;
    /// <summary>
    /// tr_on and tr_n are recomputed by physic_object each time it opens a panel. tr_n counts the
    /// selected "w" switches, and tr_on is true only when exactly one switch is among several
    /// selected objects.
    /// </summary>
    bool tr_on = false;
    int tr_n = 0;
    int showLayer = 0;
    int showGrid = 0;
    int lockObj = 0;
    int showSetting = 0;
    int showPoint = 0;
 
    bool addbeganBoxSel = false;
    int tap_obj = 0;
    bool find_light = false;
    bool find_switch = false;
    bool find_object = false;
    bool find_text = false;
    bool end_find=false;
    int obj_id = 0;
    GameObject textEditSel;
    bool hit_handle;
    Vector3 start_mousePos;
    int nn_load;
    /// <summary>
    /// Maps a group number to a RageSpline; nothing in this file reads or writes it.
    /// </summary>
    Dictionary<int, RageSpline> gr_add = new Dictionary<int, RageSpline>();

    /// <summary>
    /// Finds the smallest trigger number not yet taken by a switch whose tr_activate is above 1,
    /// and stores it in GB.TriggerNumber.
    /// </summary>
    public void GetTrigger()
    {           
        // Centr is placed under Objects while the components are collected, so any RageSpline
        // beneath it is included in the search. It is then detached to the scene root.
        Centr.transform.parent = Objects.transform;
        RageSpline[] all_rs = Objects.GetComponentsInChildren<RageSpline>(true);           
        Centr.transform.parent = Camera.main.transform;
        Centr.transform.parent = null;
        List<int> trigger_numbers = new List<int>();
        for (int i = 0; i < all_rs.Length; i++)
        {
            if (all_rs[i].tg != 0)
            {
                if (all_rs[i].tr_activate > 1)
                {
                    trigger_numbers.Add(all_rs[i].tg);
                }
            }
        }

        trigger_numbers.Sort();

        foreach (int trigger_number in trigger_numbers)
        {
            print("NNN " + trigger_number);
        }
        // Walks the sorted numbers against 1, 2, 3 and stops at the first gap. Example: {1,2,4}
        // gives 2, then 3 at i=2, then a mismatch at i=3, so the result is 3. For {1,2,3} no gap
        // is found and the result is count+1 = 4. An empty list leaves GB.TriggerNumber unchanged.
        for (int i = 1; i < trigger_numbers.Count+1; i++)
        {
            print(i+"  iii  "+trigger_numbers[i - 1]);
            if (i == trigger_numbers[i - 1])
            {
                print("равно " + i);
                GB.TriggerNumber = i+1;
            }

            if (i != trigger_numbers[i - 1])
            {
                print("пропущенное число в данном массиве " + i);
                GB.TriggerNumber = i;
                break;
            }

        }
     


    }

    /// <summary>
    /// Gives rs the lowest positive id not already used in all_object, registers it there, and
    /// returns the id.
    /// </summary>
    public int GetId(RageSpline rs)
    {            
        List<int> ids = new List<int>();        
        foreach (RageSpline rs_all in all_object.Values)
        {
            ids.Add(rs_all.id);
        }
        ids.Sort();
        // Same gap search as GetTrigger. For ids {1,3} it gives 2, and for {1,2} it gives 3. With
        // an empty all_object the loop does not run, so sav_id keeps its current value and becomes
        // 1 only if it is 0.
        for (int i = 1; i < all_object.Count + 1; i++)
        {
            if (i == ids[i - 1])
            {
                sav_id = (i+ 1);
            }
            if (i != ids[i - 1])
            {
                sav_id = i ;
                break;
            }
        }
        if (sav_id == 0)
        {
            sav_id = 1;
        }

        // Dictionary.Add throws if the key is already present, so the chosen id must be absent
        // from the keys.
        all_object.Add(sav_id, rs);
        return sav_id;
    }

    /// <summary>
    /// Serialises the whole level to persistentDataPath/levels/&lt;GB.LevelName&gt;. It first ends
    /// polygon editing and clears the selection and point markers, so no temporary edit state is
    /// written.
    /// </summary>
    public void Save()
    {
        st_polygon_button();
        cancel_select_object();
        GB.pointMarker.Clear();
        count = 0;
        AddPoint = 0;
        print("SAVE");
        // The object lists are emptied first because SaveJSON is reused between saves. The mission
        // list m is kept, since the mission editor methods below edit it in place.
        SaveJSON.obj.Clear();
        SaveJSON.lig.Clear();
        SaveJSON.tex.Clear();       
        SaveJSON.sw.Clear();
        RageSpline[] all_rs = Objects.GetComponentsInChildren<RageSpline>(true);

        foreach (RageSpline rs in all_rs)
        {
            Renderer rend = rs.GetComponent<Renderer>();
            // Each shape is moved directly under Objects and placed at the sibling index given by
            // its sorting order. This way the hierarchy order matches the draw order that is saved
            // as l.
            rs.gameObject.transform.parent = Objects.transform;
            rs.transform.SetSiblingIndex(rend.sortingOrder);
            // A polygon still being edited is renamed "p", so it is saved and reloaded as a normal
            // polygon.
            if (rs.name=="p_edit")
            {
                rs.name = "p";
            }
            Vector4 col;
            // Lines are saved with their outline colour, and every other shape with its fill
            // colour.
            if (rs.name=="l_edit" || rs.name=="l"){
                 col=new Vector4(rs.outlineColor1.r,rs.outlineColor1.g,rs.outlineColor1.b,rs.outlineColor1.a);
            }else
             col=new Vector4(rs.GetFillColor1().r,rs.GetFillColor1().g,rs.GetFillColor1().b,rs.GetFillColor1().a);
            if (rs.name == "t")
            {
                // Only y and z of each position are rounded to 3 decimals; x is stored as is.
                SaveJSON.tex.Add(new text_prop { p = new Vector3(rs.transform.position.x, (float)Math.Round(rs.transform.position.y, 3), (float)Math.Round(rs.transform.position.z, 3)), r = rs.transform.rotation.eulerAngles.z, c = new Vector4(rs.GetFillColor1().r, rs.GetFillColor1().g, rs.GetFillColor1().b, rs.GetFillColor1().a), t = rs.GetComponentInChildren<TextMesh>().text, l = rend.sortingOrder, i = rs.layer, z = rs.locked, n = rs.id, a=rs.text_alignment, s=rs.text_size, gr=rs.group });
                print("SAVE Text " + rend.sortingOrder);
            }
            // The single letters are type tags: p, b, l and c are the shape kinds written to obj,
            // and "t" is text, written to tex above.
            if (rs.name == "p" || rs.name == "b" || rs.name == "l" || rs.name == "c")
            {                            
                objects_prop object_data = new objects_prop();
                object_data.p = new Vector3(rs.transform.position.x, (float)Math.Round(rs.transform.position.y, 3), (float)Math.Round(rs.transform.position.z, 3));
                object_data.v = rs.spline.points;
                object_data.r = rs.transform.rotation.eulerAngles.z;
                object_data.s = new Vector2(rs.transform.localScale.x, rs.transform.localScale.y);
                object_data.c = col;
                object_data.t = rs.name;
                object_data.m = rs.mass;
                object_data.f = rs.friction;
                object_data.b = rs.bounce;
                object_data.o = rs.coll;
                object_data.l = rend.sortingOrder;
                object_data.i = rs.layer;
                object_data.g = rs.VertexDensity;
                object_data.z = rs.locked;
                object_data.w = rs.OutlineWidth;
                object_data.h = rs.shadow;
                object_data.li = rs.light;
                object_data.n = rs.id;
                object_data.gr = rs.group;                
                SaveJSON.obj.Add(object_data);
            }           
        }


        // The Special root holds the "w" switches and the "s" lights. These are written to the sw
        // and lig lists.
        RageSpline[] all_rs_special = Special.GetComponentsInChildren<RageSpline>(true);
        foreach (RageSpline rs in all_rs_special)
        {
            Renderer rend = rs.GetComponent<Renderer>();
            rs.gameObject.transform.parent = Special.transform;
            rs.transform.SetSiblingIndex(rend.sortingOrder);
            if (rs.name == "w")
            {
                switch_prop switch_data = new switch_prop();
                switch_data.p = new Vector3(rs.transform.position.x, (float)Math.Round(rs.transform.position.y, 3), (float)Math.Round(rs.transform.position.z, 3));
                switch_data.r = rs.transform.rotation.eulerAngles.z;
                switch_data.c = new Vector4(rs.GetFillColor1().r, rs.GetFillColor1().g, rs.GetFillColor1().b, rs.GetFillColor1().a);
                switch_data.o1 = rs.o1;
                switch_data.o2 = rs.o2;
                switch_data.z = rs.locked;
                switch_data.i = rs.tr_invert;
                switch_data.a = rs.tr_activate;
                switch_data.n = rs.id;
                switch_data.gr = rs.group;
                // The physics action is always written as one entry. The camera, mission,
                // checkpoint and weather entries below are written only when their field differs
                // from its "unused" value.
                objects_trigger physic = new objects_trigger();
                physic.m = rs.tr_mass;
                physic.r = rs.tr_rot;
                physic.x = rs.tr_movex;
                physic.y = rs.tr_movey;
                physic.d = rs.tr_del;
                physic.h = rs.tr_hide;
                physic.o = rs.tr_relative;
                switch_data.o.Add(physic);

                camera_trigger camera = new camera_trigger();         
                camera.v = rs.tr_cam_pos;
                camera.f = rs.tr_follow;
                camera.h = rs.tr_hide;
                camera.g = rs.tr_gaz;
                // A camera position of (0,0,0) means "no camera action".
                if (rs.tr_cam_pos != new Vector3(0, 0,0)){
                    switch_data.m.Add(camera);
                }

 
                mission_trigger mission = new mission_trigger();
                mission.n = rs.mission_n;
                // A value of -1 in mission_n, checkpoint or tr_time marks that action as not set.
                if (rs.mission_n!=-1)
                {
                    switch_data.mi.Add(mission);
                }

                checkpoint_trigger checkpoint = new checkpoint_trigger();
                checkpoint.n = rs.checkpoint;
                if (rs.checkpoint != -1)
                {
                    switch_data.ch.Add(checkpoint);
                    print("trigger_data_checkpoint");
                }

                weather_trigger weather = new weather_trigger();
                weather.t = rs.tr_time;
                weather.s = rs.tr_speed_time;
                weather.h = rs.tr_hide;
                weather.r = rs.tr_rain;
                weather.l = rs.tr_lightning;
                weather.i = rs.tr_intensity;
                if (rs.tr_time != -1)
                {
                    switch_data.w.Add(weather);
                }

                SaveJSON.sw.Add(switch_data);
            }
            if (rs.name == "s")
            {             
                SaveJSON.lig.Add(new lights_prop { p = new Vector3(rs.transform.position.x, (float)Math.Round(rs.transform.position.y, 3), (float)Math.Round(rs.transform.position.z, 3)), r = rs.transform.rotation.eulerAngles.z, c = new Vector4(rs.GetFillColor1().r, rs.GetFillColor1().g, rs.GetFillColor1().b, rs.GetFillColor1().a),w=rs.width,h=rs.height,t=rs.tip,i=rs.intensity,z = rs.locked,n=rs.id, gr=rs.group });
            }
        }

        SaveJSON.player = new Vector2(PlayerObj.transform.position.x, PlayerObj.transform.position.y);
        SaveJSON.fin = new Vector2(Finish.transform.position.x, Finish.transform.position.y);
        SaveJSON.grid = GB.Grid;
        // The light level is stored as an invariant-culture string. Load then parses it the same
        // way, so a comma decimal separator in the device locale cannot change it.
        SaveJSON.light = GB.Light.ToString(System.Globalization.CultureInfo.InvariantCulture);
        SaveJSON.col = ColorButton.color;        
        SaveJSON.b_col =new Vector3 (Camera.main.backgroundColor.r, Camera.main.backgroundColor.g, Camera.main.backgroundColor.b);
        SaveJSON.b_col_on = GB.b_col_on;
        SaveJSON.cam_pos = inputCamera.transform.position;
        // The camera zoom is taken from the x scale alone. Load applies that number to all three
        // axes.
        SaveJSON.cam_scal = (float)Math.Round(inputCamera.transform.localScale.x,3);
        string path = Application.persistentDataPath + "/levels/"+GB.LevelName;
        string json = JsonUtility.ToJson(SaveJSON);

        // The file holds the JSON text encoded as UTF-8 and then LZMA-compressed, and Load
        // reverses these steps in the opposite order. A missing levels folder would make
        // WriteAllBytes throw.
        var data = System.Text.Encoding.UTF8.GetBytes(json);
         var compressed = LZMAtools.CompressByteArrayToLZMAByteArray(data);
        File.WriteAllBytes(path, compressed);



    }

   

    /// <summary>
    /// Restores a level saved by Save. If the file does not exist, nothing happens and the scene
    /// keeps its current state.
    /// </summary>
    public void Load()
    {
            if (File.Exists(Application.persistentDataPath + "/levels/" + GB.LevelName))
        {
            var data_load = File.ReadAllBytes(Application.persistentDataPath + "/levels/" + GB.LevelName);
            var decompressed = LZMAtools.DecompressLZMAByteArrayToByteArray(data_load);

             var unicodeString = System.Text.Encoding.UTF8.GetString(decompressed);
            // FromJsonOverwrite writes the saved values into the existing SaveJSON instance
            // instead of creating a new one.
            JsonUtility.FromJsonOverwrite(unicodeString, SaveJSON);

                inputCamera.transform.position = SaveJSON.cam_pos;
                inputCamera.transform.localScale = new Vector3(SaveJSON.cam_scal, SaveJSON.cam_scal, SaveJSON.cam_scal);
                ColorButton.color = SaveJSON.col;                
                // The colour button's colour must be set before this message, so that the handler
                // sees the loaded value.
                SendMessage("LoadChangeColor");
                Camera.main.backgroundColor = new Color(SaveJSON.b_col.x, SaveJSON.b_col.y, SaveJSON.b_col.z, 1);
            

                print("load_level "+GBgame.load_level);

            // A false flag rebuilds the editable objects, lights, text and switches. A true flag,
            // set by playGame, takes the physics branch.
            if (GBgame.load_level == false)
            {
                // all_object is emptied before the load_ calls; GetId fills it with ids.
                all_object.Clear();
                load_obj(SaveJSON.obj);
                load_lights(SaveJSON.lig);
                load_text(SaveJSON.tex);
                load_switch(SaveJSON.sw);
                // The Copy object is created once and kept across scene loads with
                // DontDestroyOnLoad. Later loads reuse it through GB.copy.
                if (GB.copy == null)
                {
                    
                    GameObject prefab = (GameObject)Resources.Load("Sprites/Copy", typeof(GameObject));
                    CopyObj = Instantiate(prefab);
                    DontDestroyOnLoad(CopyObj);
                    GB.copy = CopyObj;
                    
                }
                else
                {
                    
                    CopyObj = GB.copy;
                    
                }
            }
            else
            {
                // The roots referenced by this component are destroyed, and the fields are
                // repointed to scene objects found by the names "Objects" and "Special".
                Destroy(Objects);              
                Objects = GameObject.Find("Objects");
                Destroy(Special);                
                Special = GameObject.Find("Special");
                CopyObj =GB.copy;

                if (SaveJSON.obj.Count > 0)
                    {
                        load_obj_physic(SaveJSON.obj);
                        // GB.Order is advanced by the number of saved texts, but only when there
                        // is at least one shape.
                        GB.Order = GB.Order + SaveJSON.tex.Count;
                    }
            }
                PlayerObj.transform.position = SaveJSON.player;
                Finish.transform.position = SaveJSON.fin;
                GB.Grid = SaveJSON.grid;
                GB.b_col_on = SaveJSON.b_col_on;
                SelectPogoda();
                // 0.54 is the default light level, used when the save has no light string.
                GB.Light = 0.54f;

            if (string.IsNullOrEmpty(SaveJSON.light))
                {                   
                }
                else {
                    GB.Light = float.Parse(SaveJSON.light, System.Globalization.CultureInfo.InvariantCulture);
                }
                
                SendMessage("SetLight", GB.Light);
            // The first mission's time becomes the overall mission time, but only when it is
            // positive.
            if (SaveJSON.m.Count>0)
            {
                if (SaveJSON.m[0].v > 0)
                {
                    GB.mission_time = SaveJSON.m[0].v;
                }
            }

            int i = 0;
                foreach (mission mission_data in SaveJSON.m)
              
                {
                GameObject prefab = (GameObject)Resources.Load("Sprites/NewMission", typeof(GameObject));       
                GameObject mission_row;

                mission_row = Instantiate(prefab);
                mission_row.transform.SetParent(parMission, false);
                mission_row.name = "mission";
                // GB.index_m is set before the row receives its data, so the set_mission_* methods
                // write to the entry that matches this row.
                GB.index_m = i;
                mission_row.SendMessage("LoadMissionTime", mission_data.v);
                mission_row.SendMessage("LoadMissionText", mission_data.t);
                mission_row.SendMessage("LoadMissionN", mission_data.n);
                mission_row.SendMessage("LoadMissionTip", mission_data.m);
                     i++;
                }
            
                         
            

        }
        


    }



    /// <summary>
    /// Adds an empty mission row under parMission and a matching blank entry, with all values zero
    /// and empty text, at the end of SaveJSON.m.
    /// </summary>
    public void AddMission()

    {
        GameObject prefab = (GameObject)Resources.Load("Sprites/NewMission", typeof(GameObject));

        
        GameObject mission_row;

        mission_row = Instantiate(prefab);
        mission_row.transform.SetParent(parMission, false);
        mission_row.name = "mission";
        mission mis = new mission();
        mis.m = 0;
        mis.n = 0;
        mis.t = string.Empty;
        mis.v = 0;
        SaveJSON.m.Add(mis);
    }
    /// <summary>
    /// This and the next setters edit the mission at GB.index_m, which must be a valid index into
    /// SaveJSON.m or the list indexer throws.
    /// </summary>
    public void set_mission_time(float tim)
    {
        SaveJSON.m[GB.index_m].v = tim;
    }
    public void set_mission_text(string txt)
    {
        SaveJSON.m[GB.index_m].t = txt;
    }
    public void set_mission_tip(int tip)
    {
        SaveJSON.m[GB.index_m].m = tip;
    }
    public void set_mission_N(int n)
    {
        SaveJSON.m[GB.index_m].n = n;
    }
    public void delete_mission()
    {
        // After removal, every later mission moves down one index. Any stored GB.index_m values
        // for those rows then point one entry further on.
        SaveJSON.m.Remove(SaveJSON.m[GB.index_m]);
    }

    /// <summary>
    /// A plain background colour (GB.b_col_on) turns off the weather object and the star particles.
    /// Otherwise both are shown.
    /// </summary>
    public void SelectPogoda()
    {
        if (GB.b_col_on == true)
        {
            Pogoda.SetActive(false);
            Star.enabled = false;
        }
        else
        {
            Pogoda.SetActive(true);
            Star.enabled = true;
        }
    }
    /// <summary>
    /// Makes obj the only selected control point and marks it with a yellow fill and a white
    /// outline.
    /// </summary>
    public void SelectPoint(GameObject obj)
    {
        GB.selectedControlPoints.Clear();
        SendMessage("clear_point");
        // The point number comes from the digits in the object's name, so "point12" gives 12. A
        // name without digits leaves an empty string, which int.Parse rejects with an exception.
        int number = int.Parse(Regex.Replace(obj.name, "[^0-9]", ""));
        if (GB.selectedControlPoints.Contains(number))
        {
            return;
        }
        GB.selectedControlPoints.Add(number);
        obj.GetComponent<RageSpline>().SetFillColor1(new Color(1f, 1f, 0f, 1f));
        obj.GetComponent<RageSpline>().SetOutlineColor1(new Color(1f, 1f, 1f, 1f));
        obj.GetComponent<RageSpline>().RefreshMeshInEditor(true, true,false);
    }

 



    



    /// <summary>
    /// Sets up the editor on scene start: the mission list is cleared and the freehand LineRenderer
    /// is created. Then it either starts a new level or loads the one named in GB.LevelName.
    /// </summary>
    void Awake()
    {

        // Missions are cleared before Load, which then fills them back in from the saved file.
        SaveJSON.m.Clear();
        GB.mission_time = 0;
        if (GameObject.Find("Loading"))
        {
            GameObject.Find("Loading").SendMessage("FadeOut");
        }
        // lineDraw draws the freehand stroke in world space as a thin white line with the default
        // sprite shader. It starts with no points.
        lineDraw = gameObject.AddComponent<LineRenderer>();
        lineDraw.material = new Material(Shader.Find("Sprites/Default"));
        lineDraw.positionCount = 0;
        lineDraw.startWidth = 0.1f;
        lineDraw.endWidth = 0.1f;
        lineDraw.startColor = Color.white;
        lineDraw.endColor = Color.white;
        lineDraw.useWorldSpace = true;
        pointsList = new List<Vector3>();
        GB.Order = 0;
        // With no level name, the editor starts a new level. The blurred keyboard asks for a name
        // (keyboard_tip "create level"), and default colour, light and grid values are applied.
        if (GB.LevelName == null)
        {
            all_object.Clear();
            GB.keyboard_tip = "create level";
            GetComponent<RapidBlurEffect>().enabled = true;
            KeyboardGroup.SetActive(true);
            ColorButton.color = new Color(0.7f, 0.7f, 0.7f, 1);
            GB.Light = 0.54f;            
            SendMessage("SetLight", GB.Light);
            GB.Grid = 1f;
        }
        else
        {
            Load();
        }
    }
    /// <summary>
    /// Hides every property panel and zeroes the toggle counters. The next press of any tool button
    /// then counts as opening its panel.
    /// </summary>
    void CancelSelect()
    {
        SendMessage("hide_color");
        showColor = 0;
        SendMessage("hide_physic");
        showPhysic = 0;
        SendMessage("hide_trigger");
        SendMessage("hide_layer");
        showLayer = 0;
        SendMessage("hide_setting");
        showSetting = 0;
        SendMessage("hide_width");
        showScale = 0;
        showRotate = 0;
        showPoint = 0;
    }

    public void Delete_blur()
    {
        GetComponent<RapidBlurEffect>().enabled = false;
    }

    /// <summary>
    /// Switching to the game scene needs the level's .jpg preview. With it, the level is saved and
    /// GBgame.load_level is set so Load builds physics objects; without it, the photo step runs
    /// instead.
    /// </summary>
    void playGame()
    {

        if (File.Exists(Application.persistentDataPath + "/levels/" + GB.LevelName+".jpg"))
        {
            Save();
            GBgame.load_level = true;
            GB.Perehod = "GameEditor";
            SceneManager.LoadScene("game");
        }        
        else
        {
            foto_scene();
        }
    }
    /// <summary>
    /// Leaves the editor for the level list. Selection state and the level name are cleared, and a
    /// handler is registered for scene unload before the loading canvas is created.
    /// </summary>
    public void del_level()
    {
        GB.pointMarker.Clear();
        count = 0;
        AddPoint = 0;
        object_sel.Clear();
        GB.LevelName = null;
        GB.Perehod = "BackGameEditor";
        SceneManager.sceneUnloaded += SceneUnloaded;
        GameObject prefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);

    }

    /// <summary>
    /// Highlights button in orange-yellow (255,198,0) after turning all toolbar buttons white. It
    /// then updates the tool label from GB.tool, so callers set GB.tool first.
    /// </summary>
    void set_color(Button button)
    {
        reset_color();
        // The draw and switch icons turn white only when another button is chosen. Their current
        // tint is kept when that button is pressed again.
        if (button.name != "Button_draw")
        {
            str_image.color = new Color32(255, 255, 255, 255);
        }
        if (button.name != "Button_switch")
        {
            str_image_switch.color = new Color32(255, 255, 255, 255);
        }
        ColorBlock cb = button.colors;
        cb.normalColor = new Color32(255, 198, 0, 255);
        cb.highlightedColor = new Color32(255, 198, 0, 255);
        cb.pressedColor = new Color32(255, 198, 0, 255);
        button.colors = cb;

        // Leaving the scale tool removes its frame and handles. Leaving rotate runs
        // sel_all_objects.
        if (text_tool.text == "scale" && button.name != "Button_scale")
        {
            AddPoint = 0;
            SendMessage("Remove_ramka_point");
        }
        if (text_tool.text == "rotate")
        {
            sel_all_objects();
        }
        text_tool.text =GB.tool;





    }

    /// <summary>
    /// Resets every menu button to white. The upload, rename, duplicate, delete and exit buttons
    /// keep their own highlight colour.
    /// </summary>
    void reset_color()
    {

        foreach (var button in MenuButtons)
        {
            ColorBlock cb = button.colors;
            cb.normalColor = new Color32(255, 255, 255, 255);
            if (button.name != "Button_upload" && button.name != "Button_rename" && button.name != "Button_duplicate" && button.name != "Button_delete" && button.name != "Button_exit")
            {
                cb.highlightedColor = new Color32(255, 255, 255, 255);
            }
            cb.pressedColor = new Color32(255, 255, 255, 255);
            button.colors = cb;
        }

        // Every reset also closes all panels through CancelSelect, which zeroes the toggle
        // counters.
        CancelSelect();
    }

  

    /// <summary>
    /// Toggles the rotate tool. From 0 the counter becomes 1; set_color then calls CancelSelect,
    /// which zeroes it, and the second += makes it 1 again. The next press raises it to 2,
    /// switching back to the select tool, and its reset sets it to 0.
    /// </summary>
    void rotate_object()
    {
        showRotate += 1;
        if (showRotate == 1)
        {
            GB.tool = "rotate";          
            set_color(b["Button_rotate"]);
            showRotate += 1;
            AddPoint = 1;
        }
        if (showRotate == 2)
        {
            GB.tool = "select";
            text_tool.text = GB.tool;
            reset_color();
            AddPoint = 0;
            CancelSelect();
            set_color(b["Button_move"]);
        }
    }

    /// <summary>
    /// Toggles the scale tool using the same counter pattern as rotate_object. Opening asks for the
    /// scale frame, and closing removes it and returns to select.
    /// </summary>
    void scale_object()
    {
        showScale += 1;
        if (showScale == 1)
        {
            GB.tool = "scale";
            set_color(b["Button_scale"]);
            showScale += 1;
            AddPoint = 1;
            SendMessage("Update_ramka");
        }
        if (showScale == 2)
        {
            GB.tool = "select";
            text_tool.text = GB.tool;
            reset_color();
            AddPoint = 0;
            CancelSelect();
            set_color(b["Button_move"]);
            SendMessage("Remove_ramka_point");
        }
        print("showScale " + showScale);
    }
    /// <summary>
    /// Toggles the colour panel: the first press opens it and the second closes it through
    /// CancelSelect. The line-width panel is requested whenever GB.Rage is a line, in either
    /// direction.
    /// </summary>
    void color_object()
    {
        showColor += 1;
        if (showColor == 1)
        {
            CancelSelect();
            showColor += 1;
            SendMessage("show_color");
        }
        if (showColor == 2)
        {
            CancelSelect();
        }
        if (GB.Rage)
        {
            if (GB.Rage.name == "l_edit" || GB.Rage.name == "l"){
                SendMessage("show_width");
                

            }
        }

    }
    /// <summary>
    /// Opens the properties panel that matches the selection, or closes it on the next press.
    /// object_sel must not be empty, because object_sel[0] is read.
    /// </summary>
    void physic_object()
    {
        showPhysic += 1;
        if (showPhysic == 1)
        {
            CancelSelect();
            showPhysic += 1;
            tr_on = false;
            tr_n = 0;
            // Only a multi-selection containing exactly one switch opens the trigger-joint panel.
            // A second switch sets tr_on back to false.
            if (object_sel.Count > 1)
            {
                foreach (RageSpline rs in object_sel)
                {
                    if (rs.name == "w")
                    {
                        tr_on = true;
                        tr_n += 1;
                        if (tr_n>1)
                        {
                            tr_on = false;
                        }
                    }
                }
            if (tr_on)
                {
                    SendMessage("show_trigger_joint");
                }
            }




            if (object_sel[0].gameObject.name == "s" && !tr_on)
            {
                SendMessage("show_light");
            }
            if (object_sel[0].gameObject.name == "t" && !tr_on)
            {
                SendMessage("show_text");
            }
            if (object_sel[0].gameObject.name == "p" || object_sel[0].gameObject.name == "b" || object_sel[0].gameObject.name == "l" || object_sel[0].gameObject.name == "c")
            {
                if (!tr_on)
                {
                    SendMessage("show_physic");
                }
            }
            print(object_sel[0].gameObject.name+" ww "+object_sel.Count+" ww  "+tr_on);
            // && binds tighter than |, so this is true for a single selected switch, or for a
            // first-selected switch with tr_n above 1 while tr_on is false.
            if ((object_sel[0].gameObject.name == "w" && object_sel.Count==1)|(object_sel[0].gameObject.name == "w" && tr_n > 1) && !tr_on)
            {
                Renderer rend = object_sel[0].GetComponent<Renderer>();
                print(rend.material.mainTexture.name);
                // The switch's panel is chosen by the texture name on its material: gear,
                // switch_cam, switch_mission or switch_weather.
                if (rend.material.mainTexture.name == "gear")
                {
                    SendMessage("show_trigger");
                }
                if (rend.material.mainTexture.name == "switch_cam")
                {
                    SendMessage("show_trigger_cam");
                }
                if (rend.material.mainTexture.name == "switch_mission")
                {
                    SendMessage("show_trigger_mission");
                }
                if (rend.material.mainTexture.name == "switch_weather")
                {
                    SendMessage("show_trigger_weather");
                }





            }

        }
        if (showPhysic == 2)
        {
            CancelSelect();
        }
    }

    

 
    /// <summary>
    /// Toggles the layer panel in the same way as color_object. Lights ("s") get no layer panel.
    /// </summary>
    void layer_object()
    {
        if (object_sel[0].gameObject.name != "s")
        {
            showLayer += 1;
            if (showLayer == 1)
            {
                CancelSelect();
                showLayer += 1;
                SendMessage("show_layer");
            }
            if (showLayer == 2)
            {
                CancelSelect();
            }
        }
    }





}
