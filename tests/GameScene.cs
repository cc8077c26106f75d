// Scene helper for the game scene ("game"): the main camera (Game_start, GameUI, SelectPlayer, SwipeHel,
// Popup, LightTime) on a rig that SmoothFollow17 moves, the menus, texts and buttons the scripts index, two
// rider and bike rigs (hel_contr, join, cutting, HelEnd, the wheel sensors), Objects, Special, Finish,
// Pogoda, Weather and GameMusic; and levels made in the game's own save format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Anima2D;
using Lean;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class GameScene
{
    /// <summary>
    /// Menus, Arrays and Buttons are parallel. Index i names a menu, the shared key of its Button[]
    /// and the buttons built under it: i = 1 gives PauseMenu, PauseButtons and Resume, Restart,
    /// Edit, Exit. Only Menus[0] starts active.
    /// </summary>
    static readonly string[] Menus = { "ButtonMenu", "PauseMenu", "PauseCommunityMenu", "PauseCommunityMenuLogin", "FinishMenu", "FinishMenuPlayGame", "FinishMenuCommunity" };
    static readonly string[] Arrays = { "MainButtons", "PauseButtons", "PauseCommunityButtons", "PauseCommunityButtonsLog", "FinishButtons", "FinishButtonsPlayGame", "FinishButtonsCommunity" };
    static readonly string[][] Buttons = {
        new[] { "Pause" }, new[] { "Resume", "Restart", "Edit", "Exit" }, new[] { "ResumeComm", "RestartComm", "ExitComm" },
        new[] { "ResumeCommLog", "RestartCommLog", "DeleteCommLog", "ExitCommLog" }, new[] { "RestartEditor", "EditEditor", "ExitEditor" },
        new[] { "RestartPG", "NextPG", "ExitPG" }, new[] { "RestartFComm", "ExitFComm" } };
    /// <summary>
    /// GameObject fields that Fill creates active; every other GameObject Fill creates starts
    /// hidden.
    /// </summary>
    static readonly string[] Shown = { "ButtonMenu", "ControlButtons" };
    /// <summary>
    /// Field names Fill never sets, even when they are null.
    /// </summary>
    static readonly string[] Skip = { "boxColliderObj", "Collider2D" };
    /// <summary>
    /// Rider picks these by index: 0 head, 1 tors_a, 2 arm_r_a, 4 arm_r_c, 5 arm_l_a, 7 arm_l_c, 8
    /// leg_r_a, 9 leg_r_b, 10 leg_r_c, 11 leg_l_a, 12 leg_l_b, 13 leg_l_c. Inserting a name
    /// therefore shifts which part gets which joint.
    /// </summary>
    static readonly string[] Springs = { "head", "tors_a", "arm_r_a", "arm_r_b", "arm_r_c", "arm_l_a", "arm_l_b", "arm_l_c", "leg_r_a", "leg_r_b", "leg_r_c", "leg_l_a", "leg_l_b", "leg_l_c" };
    static readonly string[] Skins = { "hel_a", "hel_b", "hel_c", "l_arm_a", "l_arm_b", "l_arm_c", "r_arm_a", "r_arm_b", "r_arm_c", "l_leg_t", "l_leg_a", "l_leg_b", "l_leg_c", "r_leg_a", "r_leg_b", "r_leg_c", "volos", "rubaha" };
    static readonly string[] Cuts = { "p_Head", "p_Tors_b", "p_l_arm_a", "p_l_arm_b", "p_l_arm_c", "p_r_arm_a", "p_r_arm_b", "p_r_arm_c", "p_l_leg_a", "p_l_leg_b", "p_l_leg_c", "p_r_leg_a", "p_r_leg_b", "p_r_leg_c" };
    /// <summary>
    /// These are parented under "bones". The cutting test expects Bone[2], r_arm_b_par, to move to
    /// the rider root when the right arm is cut.
    /// </summary>
    static readonly string[] Bones = { "l_arm_b_par", "l_arm_c_par", "r_arm_b_par", "r_arm_c_par", "l_leg_a_par", "l_leg_b_par", "l_leg_c_par", "r_leg_b_par", "r_leg_c_par", "Head_par", "Tors_a_par" };

    // Other areas add their objects here, before the camera wakes.
    static partial void AddGame(GameObject camera, Dictionary<string, object> shared);

    /// <summary>Builds the game scene and wakes it (Game_start.Awake loads the level); returns the main camera.</summary>
    public static GameObject Build()
    {
        // The folders and settings are created before the camera wakes, so saving a best time and
        // reading settings find their paths. Settings is written as "{}" only when absent, which
        // keeps a file a test wrote beforehand.
        string data = Application.persistentDataPath;
        Directory.CreateDirectory(data + "/best");
        Directory.CreateDirectory(data + "/levels");
        if (!File.Exists(data + "/settings")) File.WriteAllText(data + "/settings", "{}");
        var shared = new Dictionary<string, object>();
        // Objects and Special are kept from the last run of the level (or the editor) while GBgame.load_level.
        foreach (string n in new[] { "Objects", "Special" }) shared[n] = (GBgame.load_level ? GameObject.Find(n) : null) ?? new GameObject(n);
        // GameMusic is made, with two AudioSources, only when none is found. GameTests reads the
        // second source as the music.
        if (!GameObject.Find("GameMusic")) TestScene.Make("GameMusic", typeof(AudioSource), typeof(AudioSource));
        shared["Finish"] = TestScene.Make("Finish", typeof(PolygonCollider2D), typeof(FinishCollision));
        shared["Weather"] = TestScene.Make("Weather", typeof(WeatherEffect));
        shared["Pogoda"] = new GameObject("Pogoda");
        // Both riders start inactive. Fill hands this array to any public Players field by name,
        // and GameScene.Player picks one by GB.PLAYER.
        shared["Players"] = new[] { Rider("Player"), Rider("Player2") };
        var canvas = new GameObject("Canvas");
        for (int i = 0; i < Menus.Length; i++)
        {
            GameObject menu = TestScene.Child(canvas, Menus[i]);
            menu.SetActive(i == 0);
            shared[Menus[i]] = menu;
            // The buttons are keyed by Arrays[i], so Fill hands each menu's buttons to a public
            // Button[] field of that name, such as PauseButtons.
            shared[Arrays[i]] = Array.ConvertAll(Buttons[i], n => TestScene.Child(menu, n, typeof(Image), typeof(Button)).GetComponent<Button>());
        }
        shared["MenuStartPlayVideo"] = TestScene.Child(canvas, "MenuStartPlayVideo");
        TestScene.Child((GameObject)shared["MenuStartPlayVideo"], "Text", typeof(Text));
        GameObject popup = TestScene.Child(canvas, "PopupWindow");
        popup.SetActive(false);
        shared["PopupWindow"] = popup;
        // Left, Middle and Right each get a Text child for their label.
        shared["PopupButtons"] = Array.ConvertAll(new[] { "Left", "Middle", "Right" }, n => TestScene.Child(popup, n, typeof(Image), typeof(Button)).GetComponent<Button>());
        foreach (Button b in (Button[])shared["PopupButtons"]) TestScene.Child(b.gameObject, "Text", typeof(Text));

        var rig = new GameObject("CameraRig");
        // SmoothFollow17 moves the rig (TargetCam) after the rider within MaxDistanceX 5 and
        // MaxDistanceY 3. The camera test's rig at (25, -7) for a rider at (30, -10) comes from
        // these limits.
        var follow = TestScene.Make("SmoothFollow", typeof(SmoothFollow17)).GetComponent<SmoothFollow17>();
        follow.TargetCam = rig.transform;
        follow.FollowCam = new GameObject("FollowCam").transform;
        follow.MaxDistanceX = 5;
        follow.MaxDistanceY = 3;
        GameObject cam = TestScene.Child(rig, "Main Camera");
        // The camera stays inactive while its components are added and filled, so their Awake runs
        // only at the SetActive(true) below, after every field is set. Game_start.Awake then loads
        // the level.
        cam.SetActive(false);
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 0, GB.CameraZoom);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>().clip = new AudioClip { name = "finish" };
        // The blur starts off; tests read its enabled flag to tell that a menu or popup is open.
        cam.AddComponent<RapidBlurEffect>().enabled = false;
        foreach (Type t in new[] { typeof(LightTime), typeof(SelectPlayer), typeof(Game_start), typeof(GameUI), typeof(SwipeHel), typeof(Popup) }) cam.AddComponent(t);
        // AddGame runs before Fill, so objects it puts in shared are handed to fields by name like
        // the ones above.
        AddGame(cam, shared);
        foreach (Component c in cam.GetComponents<MonoBehaviour>()) Fill(c, canvas, shared);
        new GameObject("LeanTouch", typeof(LeanTouch));
        cam.SetActive(true);
        return cam;
    }

    // Sets each public field left empty: the scene's object of that name, or a new UI object of the field's
    // type under the canvas (menus start hidden).
    static void Fill(Component c, GameObject canvas, Dictionary<string, object> shared)
    {
        // Only public instance fields are set, and only when null and not in Skip, so values set
        // by Rider or AddGame win. A shared entry of the same name comes first; otherwise a new
        // GameObject, Transform, AudioClip named after the field, or UnityEngine Behaviour on a
        // new canvas child is used. Any other type stays null.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType;
            if (f.GetValue(c) != null || Skip.Contains(f.Name)) continue;
            if (shared.TryGetValue(f.Name, out object value)) f.SetValue(c, value);
            else if (t == typeof(GameObject)) { GameObject go = TestScene.Child(canvas, f.Name); go.SetActive(Shown.Contains(f.Name)); f.SetValue(c, go); }
            else if (t == typeof(Transform)) f.SetValue(c, TestScene.Child(canvas, f.Name).transform);
            else if (t == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
            else if (typeof(Behaviour).IsAssignableFrom(t) && (t.Namespace ?? "").StartsWith("UnityEngine")) f.SetValue(c, TestScene.Child(canvas, f.Name, t).GetComponent(t));
        }
    }

    // A rider on a bike, inactive until SelectPlayer picks it: the rider's parts on layer "player" (tors_a
    // tagged "player"), the bike's on "vehicle".
    static GameObject Rider(string name)
    {
        // The root stays inactive until something activates it, so hel_contr, join, cutting and
        // HelEnd do not wake while their fields are still being set here.
        var root = new GameObject(name);
        root.SetActive(false);
        // part makes a child with the given components on the given layer: 8 for the rider's body,
        // 9 for the bike and 0 for helpers.
        GameObject part(GameObject parent, string n, int layer, params Type[] cs) { GameObject g = TestScene.Child(parent, n, cs); g.layer = layer; return g; }
        SpringJoint2D[] sj = Array.ConvertAll(Springs, n => part(root, n, 8, typeof(SpringJoint2D)).GetComponent<SpringJoint2D>());
        GameObject go(int i) { return sj[i].gameObject; }
        GameObject tors = go(1);
        // tors_a gets the "player" tag and a second SpringJoint2D; Touch's default collider uses
        // the same tag and layer.
        tors.tag = "player";
        tors.AddComponent<SpringJoint2D>();
        // Index 1 appears twice, so tors_a gets two HingeJoint2D. The rest go to arm_r_a, arm_l_a,
        // leg_r_a, leg_r_b, leg_l_a and leg_l_b.
        foreach (int i in new[] { 1, 1, 2, 5, 8, 9, 11, 12 }) go(i).AddComponent<HingeJoint2D>();
        // fj holds the FixedJoint2D of arm_r_c, arm_l_c, leg_r_c and leg_l_c, in that order. The
        // fall test destroys entries 0 and 1 for the arms and 2 and 3 for the legs.
        FixedJoint2D[] fj = Array.ConvertAll(new[] { 4, 7, 10, 13 }, i => go(i).AddComponent<FixedJoint2D>());
        GameObject pin = part(root, "pin", 9, typeof(Rigidbody2D));
        GameObject rama = part(root, "rama", 9, typeof(HingeJoint2D));
        // The frame hinges on pin; the fall test expects this connectedBody to be cleared after a
        // fall.
        rama.GetComponent<HingeJoint2D>().connectedBody = pin.GetComponent<Rigidbody2D>();

        var h = root.AddComponent<hel_contr>();
        h.Player = 1;
        h.joint = sj;
        h.rama = rama;
        h.tors_a = tors;
        h.com = part(root, "com", 9);
        h.zve = part(root, "zve", 9, typeof(HingeJoint2D));
        h.coleso_zad = part(root, "coleso_zad", 9, typeof(HingeJoint2D), typeof(colission_zad), typeof(colliss_jump_zad));
        h.coleso_per = part(root, "coleso_per", 9, typeof(Rigidbody2D), typeof(colission), typeof(colliss_jump));
        h.hand_r = part(root, "hand_r", 8, typeof(SpriteMeshAnimation));
        h.hand_l = part(root, "hand_l", 8, typeof(SpriteMeshAnimation));
        h.arm_ra = go(2); h.arm_la = go(5); h.leg_ra = go(8); h.leg_la = go(11);
        h.VehControlAdd = part(root, "VehControlAdd", 0);
        h.HelControlAdd = part(root, "HelControlAdd", 0);
        // HelControlAdd starts hidden; the fall test expects it shown after a fall.
        h.HelControlAdd.SetActive(false);
        // There are four sources in a fixed order: gas, stop, wind, then standart. The sound test
        // reads one-shots from standart.
        AudioSource[] a = Enumerable.Range(0, 4).Select(i => root.AddComponent<AudioSource>()).ToArray();
        h.gas_audio = a[0]; h.stop_audio = a[1]; h.wind_audio = a[2]; h.standart_audio = a[3];
        // Clip names are the prefix plus an index, blood0 to blood5 for example, so a played clip
        // can be checked by its prefix.
        AudioClip[] clips(string n, int count) { return Enumerable.Range(0, count).Select(i => new AudioClip { name = n + i }).ToArray(); }
        h.blood_audio = clips("blood", 6); h.hit_bmx_audio = clips("hit", 5); h.bmx_wheel_audio = clips("wheel", 6);
        // jump 500 is the upward force one jump adds in the jump test.
        h.speed = 10; h.SpeedPed = 2000; h.jump = 500; h.speed_naklon = 0.1f; h.ramanacl = 50; h.rama_nacl_max = 100; h.rama_sdvig = 20;

        var j = root.AddComponent<join>();
        j.tors_a = tors; j.tors_b = part(root, "tors_b", 8, typeof(HingeJoint2D));
        j.centr = part(root, "centr", 0);
        j.leg_r_b = go(9); j.leg_l_b = go(12);
        j.dot = part(root, "dot", 0); j.dot2 = part(root, "dot2", 0);
        // The head's FrictionJoint2D is shared: join holds it as SprHead, and cutting holds it as
        // the first entry of Frictionjoint.
        j.SprHead = go(0).AddComponent<FrictionJoint2D>();
        j.rama = rama.GetComponent<Rigidbody2D>();
        j.fj = fj;
        var he = go(0).AddComponent<HelEnd>();
        he.Sensitivity = 10;
        he.player = root;

        var cut = root.AddComponent<cutting>();
        cut.Skin = Array.ConvertAll(Skins, n => part(root, n, 0, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>());
        // Each skin gets its own material and an empty mesh, so the cutting test can give one mesh
        // bone weights without touching the others.
        foreach (SkinnedMeshRenderer s in cut.Skin) { s.sharedMaterial = new Material(Shader.Find("Sprites/Default")); s.sharedMesh = new Mesh(); }
        cut.joint = Array.ConvertAll(Cuts, n => part(root, n, 8, typeof(HingeJoint2D)).GetComponent<HingeJoint2D>());
        // Every cut joint gets an inactive "blood" child; the test sees a cut as that child
        // turning active.
        foreach (HingeJoint2D hj in cut.joint) part(hj.gameObject, "blood", 0).SetActive(false);
        GameObject bones = part(root, "bones", 0);
        cut.Bone = Array.ConvertAll(Bones, n => part(bones, n, 0));
        cut.obj_Tors_a = part(root, "p_Tors_a", 8);
        for (int i = 0; i < 5; i++) part(cut.obj_Tors_a, "blood" + i, 0).SetActive(false);
        cut.Frictionjoint = new[] { j.SprHead, tors.AddComponent<FrictionJoint2D>() };
        cut.FixedJoint = fj;
        // Every public cutting field whose name begins with "Force" gets 1000. The cutting test
        // crosses that limit with 2000 and -2000 but not with 500.
        foreach (FieldInfo f in typeof(cutting).GetFields().Where(f => f.Name.StartsWith("Force"))) f.SetValue(cut, 1000f);
        return root;
    }

    // ---- levels ----

    /// <summary>A shape of the level: a w x h box of type t ("p" polygon, "b" box...) with id n.</summary>
    public static objects_prop Shape(string t, int n, float x, float y, float w, float h)
    {
        // Corners run counter-clockwise from the bottom left around the shape's origin. Level's
        // 100 x 4 ground gives (-50, -2), (50, -2), (50, 2), (-50, 2), so point 2 is (50, 2).
        RageSplinePoint pt(float px, float py) { return new RageSplinePoint { point = new Vector3(px, py, 0) }; }
        return new objects_prop { t = t, n = n, p = new Vector3(x, y, 0), s = new Vector2(1, 1), c = new Vector4(0.2f, 0.4f, 0.6f, 1), g = 1,
            v = new[] { pt(-w / 2, -h / 2), pt(w / 2, -h / 2), pt(w / 2, h / 2), pt(-w / 2, h / 2) } };
    }

    /// <summary>A level with a ground (id 1) under the start (0, 0) and the finish at (50, 0).</summary>
    public static SaveClass Level()
    {
        var level = new SaveClass { player = new Vector2(0, 0), fin = new Vector2(50, 0), b_col = new Vector3(0.1f, 0.2f, 0.3f) };
        // The 4-high ground centred at y -5 has its top at y -3, below the start at (0, 0).
        level.obj.Add(Shape("p", 1, 0, -5, 100, 4));
        return level;
    }

    /// <summary>The game's save format: JSON, LZMA-compressed.</summary>
    public static byte[] Pack(object data) { return LZMAtools.CompressByteArrayToLZMAByteArray(Encoding.UTF8.GetBytes(JsonUtility.ToJson(data))); }
    /// <summary>
    /// Reads a file in Pack format: LZMA-decompress, UTF-8-decode, then FromJsonOverwrite into a
    /// new T, so fields missing from the JSON keep their defaults. A missing file throws from
    /// File.ReadAllBytes.
    /// </summary>
    public static T Unpack<T>(string file) where T : new()
    {
        var data = new T();
        JsonUtility.FromJsonOverwrite(Encoding.UTF8.GetString(LZMAtools.DecompressLZMAByteArrayToByteArray(File.ReadAllBytes(file))), data);
        return data;
    }
    public const string Name = "Test_level";
    /// <summary>
    /// The best-time file for Name, under persistentDataPath/best.
    /// </summary>
    public static string Best { get { return Application.persistentDataPath + "/best/" + Name; } }

    /// <summary>Opens the level in the game scene as the community list leaves it (GB.LoadLevel), under the
    /// given mode; scene changes to "game" rebuild the scene. Returns the main camera.</summary>
    public static GameObject Play(SaveClass level, string perehod = "community", string name = Name)
    {
        // Sets the globals the community list would; GB.LoadLevel then holds the packed level for
        // Game_start to read.
        GB.LevelName = name;
        GB.LevelMenu = "community";
        GB.Perehod = perehod;
        GB.LoadLevel = Pack(level);
        // The handler is added on every call, and Build also runs on each later load of "game", so
        // the Next button's load of another level gets a built scene too.
        SceneManager.sceneLoaded += (s, m) => { if (s.name == "game") Build(); };
        SceneManager.LoadScene("game");
        // Four frames let the load finish and the woken scripts start before the camera is
        // returned.
        PlayerLoop.Frames(4);
        return Camera.main.gameObject;
    }

    /// <summary>A button of the game's menus or popup, by name.</summary>
    public static Button Button(string name)
    {
        // Searches every Button[] field on the camera's MonoBehaviours, popup buttons included,
        // and returns the first whose name matches; First throws when none does.
        return Camera.main.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetFields().Where(f => f.FieldType == typeof(Button[]))
            .SelectMany(f => (Button[])f.GetValue(c))).First(b => b.name == name);
    }

    public static GameObject Player { get { return Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER]; } }
    public static GameObject Part(string name) { return Player.transform.Find(name).gameObject; }

    /// <summary>Calls a contact callback on a component as the physics would, with a collider of that name,
    /// tag and layer.</summary>
    public static void Touch(Component target, string callback, string name = "tors_a", string tag = "player", int layer = 8)
    {
        // Trigger callbacks get the new Collider2D. The others get a Collision2D in which only
        // gameObject is set, to the new object.
        var other = new GameObject(name, typeof(PolygonCollider2D)) { tag = tag, layer = layer };
        target.SendMessage(callback, callback.Contains("Trigger") ? other.GetComponent<Collider2D>() : (object)new Collision2D { gameObject = other });
    }
}
