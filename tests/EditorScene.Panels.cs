// Scene helper for the editor's panels: the colour and level settings panels, the light receiver and the
// light panel's toggles (a mark Image each) on the editor camera; selecting by tapping, button presses.
using System;
using System.Collections.Generic;
using Lean;
using UnityEngine;
using UnityEngine.UI;

public static partial class EditorScene
{
    static partial void AddPanels(GameObject camera, Dictionary<string, object> shared)
    {
        foreach (Type t in new[] { typeof(SliderColor), typeof(SliderSetting), typeof(LightTime) })
            if (!camera.GetComponent(t)) camera.AddComponent(t);
        var light = camera.GetComponent<SliderLight>();
        GameObject panel = TestScene.Child(GameObject.Find("Canvas"), "LightToggles");
        Toggle mark(string n) => TestScene.Child(TestScene.Child(panel, n, typeof(Image), typeof(Toggle)), "Mark", typeof(Image)).transform.parent.GetComponent<Toggle>();
        light.POINTLIGHT = mark("POINTLIGHT");
        light.SPOTLIGHT = mark("SPOTLIGHT");
        light.PointSprite = Resources.Load<Texture2D>("Sprites/Point");
        light.SpotSprite = Resources.Load<Texture2D>("Sprites/Spot");
    }

    /// <summary>Selects the shapes at the world points with the select tool (shift held after the first).</summary>
    public static void Select(GameObject cam, params float[] xy)
    {
        Button(cam, "Button_move");
        for (int i = 0; i < xy.Length; i += 2)
        {
            Input.SetKey(KeyCode.LeftShift, i > 0);
            Tap(xy[i], xy[i + 1]);
            PlayerLoop.Frames(20);
        }
        Input.SetKey(KeyCode.LeftShift, false);
    }

    /// <summary>Presses a menu button over the GUI, held for the given frames, and lets it go.</summary>
    public static void Button(GameObject cam, string name, int hold = 1)
    {
        LeanTouch.OverGui = true;
        Press(true);
        PlayerLoop.Frames(hold - 1);
        Array.Find(cam.GetComponent<Draw_my>().MenuButtons, b => b.name == name).onClick.Invoke();
        Press(false);
        LeanTouch.OverGui = false;
        PlayerLoop.Frame();
    }

    /// <summary>Moves a slider to a value, widening its range to hold it (the scene's ranges are not given).</summary>
    public static void Slide(Slider s, float v)
    {
        s.maxValue = Mathf.Max(s.maxValue, v);
        s.minValue = Mathf.Min(s.minValue, v);
        s.value = v;
    }
}
