// Scene helper for the level editor ("editor"): the editor camera (orthographic) with its scripts and the objects,
// menus, buttons, sliders and texts they index; and the mouse, played at world points on the camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Lean;
using UnityEngine;
using UnityEngine.UI;

public static partial class EditorScene
{
    static readonly string[] ButtonNames = {
        "Button_play", "Button_rotate", "Button_move", "Button_polygon", "Button_scale", "Button_color",
        "Button_erase", "Button_foto", "Button_box", "Button_line", "Button_circle", "Button_physic",
        "Button_layer", "Button_grid", "Button_lock", "Button_create", "Button_setting", "Button_rename",
        "Button_duplicate", "Button_delete", "Button_addpoint", "Button_help", "Button_upload", "Button_exit",
        "Button_light", "Button_pipet", "Button_draw", "Button_makephoto", "CancelUpload", "OkayUpload",
        "Button_switch", "Button_switch_object", "Button_switch_camera", "Button_switch_mission",
        "Button_switch_checkpoint", "Button_switch_weather", "ButtonCancelCamera", "ButtonAcceptCamera",
        "Button_BackPhoto", "Button_text", "Button_preset_c1", "Button_preset_c2", "Button_preset_c3",
        "Button_preset_c4", "Button_preset_c5", "Button_preset_c6" };

    // Fields the scripts leave for themselves to fill.
    static readonly HashSet<string> Skip = new HashSet<string> { "boxColliderObj", "Collider2D", "mfil", "TestLev", "active_field", "lineDraw" };

    // The other areas of the editor add their objects here, before the camera wakes.
    static partial void AddPanels(GameObject camera, Dictionary<string, object> shared);
    static partial void AddFiles(GameObject camera, Dictionary<string, object> shared);

    /// <summary>Builds the editor scene and wakes it (Awake, OnEnable); returns the editor camera.</summary>
    public static GameObject Build()
    {
        string data = Application.persistentDataPath;
        Directory.CreateDirectory(data + "/levels");
        if (!File.Exists(data + "/settings")) File.WriteAllText(data + "/settings", "{}");

        var rig = new GameObject("CameraRig");
        rig.transform.position = new Vector3(0, 0, -10);
        GameObject cam = TestScene.Child(rig, "Main Camera");
        cam.SetActive(false);
        cam.tag = "MainCamera";
        var canvas = new GameObject("Canvas");

        var shared = new Dictionary<string, object>();
        foreach (string n in new[] { "Objects", "Special", "Centr", "PlayerObj", "Finish" }) shared[n] = new GameObject(n);
        ((GameObject)shared["PlayerObj"]).tag = "player";
        ((GameObject)shared["Finish"]).tag = "finish";
        shared["KeyboardGroup"] = Inactive(TestScene.Child(canvas, "KeyboardGroup"));
        shared["message"] = cam;
        shared["CopyObj"] = UnityEngine.Object.Instantiate(Resources.Load("Sprites/Copy")) as GameObject;
        shared["field"] = new[] { TestScene.Child((GameObject)shared["KeyboardGroup"], "Field", typeof(InputField)).GetComponent<InputField>() };
        var buttons = new Button[ButtonNames.Length];
        for (int i = 0; i < buttons.Length; i++)
            buttons[i] = TestScene.Child(canvas, ButtonNames[i], typeof(Button), typeof(Image)).GetComponent<Button>();
        shared["MenuButtons"] = buttons;
        shared["ColorButton"] = buttons[Array.IndexOf(ButtonNames, "Button_color")].GetComponent<Image>();
        shared["Ramka"] = Array.ConvertAll(new int[4], i => Inactive(TestScene.Child(canvas, "Ramka", typeof(LineRenderer))));
        shared["Players"] = new[] { (GameObject)shared["PlayerObj"] };

        Camera camera = cam.AddComponent<Camera>();
        camera.orthographic = true;
        shared["MainCamera"] = camera;
        shared["inputCamera"] = camera;
        foreach (Type t in new[] { typeof(AudioSource), typeof(RapidBlurEffect), typeof(SelectPlayer), typeof(Draw_my), typeof(Drag),
            typeof(Keyboard17), typeof(SliderLayer), typeof(SliderLight), typeof(SliderPhysic), typeof(SliderText),
            typeof(SliderTrigger), typeof(SliderWidth), typeof(RageSplineGo) })
            cam.AddComponent(t);
        AddPanels(cam, shared);
        AddFiles(cam, shared);
        foreach (Component c in cam.GetComponents<MonoBehaviour>()) Fill(c, canvas, shared);
        cam.GetComponent<Draw_my>().DEPTH.minValue = -1;
        new GameObject("LeanTouch", typeof(LeanTouch));
        cam.SetActive(true);
        return cam;
    }

    static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

    // Sets each public field left empty: the scene's shared object of that name, or a new UI object of the
    // field's type under a panel named after the component (menus start hidden; sliders carry a Text).
    static void Fill(Component c, GameObject canvas, Dictionary<string, object> shared)
    {
        GameObject panel = null;
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(c) != null || Skip.Contains(f.Name)) continue;
            if (shared.TryGetValue(f.Name, out object value)) { f.SetValue(c, value); continue; }
            Type t = f.FieldType;
            bool ui = t == typeof(GameObject) || t == typeof(Transform) || typeof(Component).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
            if (!ui) continue;
            panel = panel ?? TestScene.Child(canvas, c.GetType().Name);
            GameObject go = TestScene.Child(panel, f.Name);
            if (t == typeof(GameObject)) { f.SetValue(c, Inactive(go)); continue; }
            if (t == typeof(Transform)) { f.SetValue(c, go.transform); continue; }
            if (t == typeof(Slider) || t == typeof(Toggle)) TestScene.Child(go, "Text", typeof(Text));
            f.SetValue(c, go.AddComponent(t));
        }
    }

    // ---- the mouse, at world points of the drawing plane (z = GB.Depth / 2) ----

    public static void MoveTo(float x, float y)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, GB.Depth / 2f));
        Input.mousePosition = new Vector3(p.x, p.y, 0);
        PlayerLoop.Frame();
    }

    public static void Press(bool down)
    {
        Input.SetMouseButton(0, down);
        PlayerLoop.Frame();
    }

    /// <summary>Presses and releases a key, over a frame each.</summary>
    public static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        PlayerLoop.Frame();
        Input.SetKey(key, false);
        PlayerLoop.Frame();
    }

    /// <summary>A tap at a world point, held for the given frames (the editor places lights after 0.1 s).</summary>
    public static void Tap(float x, float y, int hold = 1)
    {
        MoveTo(x, y);
        Press(true);
        PlayerLoop.Frames(hold - 1);
        Press(false);
    }

    /// <summary>Presses at one world point, moves in steps to another and releases there (the first
    /// move is a hair's breadth, where the editor starts what the drag makes).</summary>
    public static void DragTo(float x0, float y0, float x1, float y1, int steps = 4)
    {
        MoveTo(x0, y0);
        Press(true);
        MoveTo(x0 + 0.0001f, y0);
        for (int i = 1; i <= steps; i++) MoveTo(x0 + (x1 - x0) * i / steps, y0 + (y1 - y0) * i / steps);
        Press(false);
    }
}
