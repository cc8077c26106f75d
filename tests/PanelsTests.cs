// The level editor's panels and missions, on shapes selected in the editor scene.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static EditorScene;

/// <summary>
/// Opens levels in the editor through EditorScene's Open, Select, Button, Tap and Slide. Select
/// takes x, y pairs, one per shape to pick. Each test then works one panel and checks the shapes it
/// changes.
/// </summary>
public class PanelsTests
{
    // The ground (id 1) under (0, -5); a box (2) at (10, 2); a line (3) whose lower edge runs along y = 1
    // from x = 18 to 22; a light (4) at (5, 6); a text (5) at (-3, 4).
    static GameObject Editor(SaveClass level = null)
    {
        // GameScene.Level supplies the ground, id 1.
        level = level ?? GameScene.Level();
        // Shape takes a name, an id, a centre and a size. The line at centre (20, 2) with size 4
        // by 2 has its lower edge at y = 2 - 1 = 1, from x = 20 - 2 = 18 to 22.
        level.obj.Add(GameScene.Shape("b", 2, 10, 2, 4, 2));
        objects_prop line = GameScene.Shape("l", 3, 20, 2, 4, 2);
        // The width test reads this 0.5 as 0.5 x 20 = 10 on its slider.
        line.w = 0.5f;
        level.obj.Add(line);
        level.lig.Add(new lights_prop { p = new Vector3(5, 6, 0), c = new Vector4(0, 0, 1, 1), w = 8, h = 9, i = 0.5f, n = 4 });
        // The text's colour (1, 0, 0, 1) is what the colour panel shows when the text is in the
        // selection.
        level.tex.Add(new text_prop { p = new Vector3(-3, 4, 0), c = new Vector4(1, 0, 0, 1), t = "hi", n = 5, s = 40 });
        level.cam_pos = new Vector3(0, 0, -10);
        level.cam_scal = 1;
        // The settings test expects these as LIGHT 0.7 and GRID 2.
        level.light = "0.7";
        level.grid = 2;
        return Open(level);
    }

    /// <summary>
    /// Looks a shape up by its id in Draw_my.all_object.
    /// </summary>
    static RageSpline Shape(int id) { return Draw_my.all_object[id]; }

    /// <summary>
    /// The four points pick the box, the line's lower edge, the light and the text, but not the
    /// ground.
    /// </summary>
    [Fact]
    public void ColourPanelShowsTheSelectionsColourAndRecoloursEachKind()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Select(cam, 10, 2, 20, 1, 5, 6, -3, 4);
        Assert.Equal(4, Draw_my.object_sel.Count);
        Button(cam, "Button_color");
        var panel = cam.GetComponent<SliderColor>();
        Assert.True(panel.SelectColor.activeSelf);
        Assert.Equal(new[] { 1f, 0, 0, 1 }, new[] { panel.R.value, panel.G.value, panel.B.value, panel.A.value });
        // Raising G to 1 turns red into yellow. Each kind takes it in its own place: fill,
        // outline, SFLight colour, TextMesh colour, and the panel's button.
        panel.G.value = 1;
        var yellow = new Color(1, 1, 0, 1);
        Assert.Equal(new[] { yellow, yellow, yellow, yellow, yellow },
            new[] { Shape(2).GetFillColor1(), Shape(3).GetOutlineColor1(), Shape(4).GetComponent<SFLight>().color,
                Shape(5).GetComponentInChildren<TextMesh>().color, panel.ColorButton.color });
        // The pipette tap on the ground reads its colour, 0.4 in G, and applies (0.2, 0.4, 0.6) to
        // the box.
        Button(cam, "Button_pipet");
        Tap(0, -5);
        Assert.Equal(0.4f, panel.G.value);
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1), Shape(2).GetFillColor1());
    }

    [Theory]
    [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)]
    public void PresetKeepsTheColourOnALongPressAndAppliesItOnAShortOne(int n)
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Select(cam, 10, 2);
        Button(cam, "Button_color");
        // The third argument 40 gives the long press that stores the current colour. R is 0.2 at
        // that point, so the later short press brings R back from 1 to 0.2.
        Button(cam, "Button_preset_c" + n, 40);
        var panel = cam.GetComponent<SliderColor>();
        panel.R.value = 1;
        Assert.Equal(new Color(1, 0.4f, 0.6f, 1), Shape(2).GetFillColor1());
        Button(cam, "Button_preset_c" + n);
        Assert.Equal(0.2f, panel.R.value);
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1), Shape(2).GetFillColor1());
    }

    /// <summary>
    /// Both the ground and the box take the same values. Their 2D physics material is compared
    /// within five places through Near.
    /// </summary>
    [Fact]
    public void PhysicsPanelSetsEverySelectedShapeAndItsMaterial()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Select(cam, 10, 2, 0, -5);
        Button(cam, "Button_physic");
        var panel = cam.GetComponent<SliderPhysic>();
        Assert.True(panel.SelectPhysic.activeSelf);
        Material first = Shape(2).GetComponent<Renderer>().material;
        Slide(panel.MASS, 5); Slide(panel.FRICTION, 3); Slide(panel.BOUNCE, 2); Slide(panel.COLLISION, 1);
        Slide(panel.SMOOTH, 4); Slide(panel.ROTATE, 1);
        panel.SHADOW.isOn = false;
        panel.LIGHT.isOn = false;
        PlayerLoop.Frame();
        // The material held before the change is destroyed by the next frame, and a destroyed
        // Unity object compares false.
        Assert.False(first);
        foreach (RageSpline rs in new[] { Shape(1), Shape(2) })
        {
            Assert.Equal((5, 3, 2, 1, 4, 1, 1, 1), (rs.mass, rs.friction, rs.bounce, rs.coll, rs.VertexDensity, rs.rot, rs.shadow, rs.light));
            PhysicsMaterial2D m = rs.GetComponent<PolygonCollider2D>().sharedMaterial;
            Assert.Equal((0.09f, 0.04f), (m.friction, m.bounciness), new Near());
            // With shadows off the SFPolygon is disabled but keeps its vertices.
            Assert.False(rs.GetComponent<SFPolygon>().enabled);
            Assert.NotEmpty(rs.GetComponent<SFPolygon>().verts);
            Assert.Equal("Sprites/SFSoftShadowNoLight", rs.GetComponent<Renderer>().material.shader.name);
        }
    }

    /// <summary>
    /// The depth slider maps 2 to z 1, 1 to z 0.001 and -1 to z -0.001. The sorting layer becomes
    /// "z " + depth and the GameObject layer becomes the depth.
    /// </summary>
    [Theory]
    [InlineData(2, 1f)]
    [InlineData(1, 0.001f)]
    [InlineData(-1, -0.001f)]
    public void LayerPanelMovesTheSelectionToItsDepthAndOrder(int depth, float z)
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Select(cam, 10, 2);
        Button(cam, "Button_layer");
        var panel = cam.GetComponent<SliderLayer>();
        Slide(panel.DEPTH, depth);
        RageSpline box = Shape(2);
        Assert.Equal((z, "z " + depth, depth), (box.transform.position.z, box.GetComponent<Renderer>().sortingLayerName, box.layer));
        panel.ORDER.value = 0;
        // With ORDER at 0 the box sorts lowest. The names read b, t, p, l in rising sortingOrder.
        Assert.Equal("btpl", string.Concat(new[] { 1, 2, 3, 5 }.Select(Shape).OrderBy(r => r.GetComponent<Renderer>().sortingOrder).Select(r => r.name)));
    }

    /// <summary>
    /// Button_physic opens the light panel when a light is selected.
    /// </summary>
    [Fact]
    public void LightPanelChangesTypeSizeAndIntensity()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Select(cam, 5, 6);
        Button(cam, "Button_physic");
        var panel = cam.GetComponent<SliderLight>();
        Assert.True(panel.SelectLayer.activeSelf);
        panel.SPOTLIGHT.isOn = true;
        Slide(panel.WIDTH, 30); Slide(panel.HEIGHT, 40); Slide(panel.INTENSITY, 5);
        RageSpline light = Shape(4);
        var sf = light.GetComponent<SFLight>();
        // Choosing a spotlight sets tip 1, and INTENSITY 5 is stored as 0.5. The RectTransform is
        // then pivoted at (0, 0.5) and sized 30 by 40.
        Assert.Equal((1, 30, 40, 0.5f), (light.tip, light.width, light.height, sf.intensity));
        Assert.Equal((panel.SpotSprite, new Vector2(0, 0.5f), new Vector2(30, 40)), (sf.cookieTexture, light.GetComponent<RectTransform>().pivot, light.GetComponent<RectTransform>().sizeDelta));
        Assert.Equal("Button_spot", light.GetComponent<Renderer>().material.mainTexture.name);
    }

    [Fact]
    public void TextPanelChangesAlignmentAndSize()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Select(cam, -3, 4);
        Button(cam, "Button_physic");
        var panel = cam.GetComponent<SliderText>();
        Slide(panel.ALIGNMENT, 2);
        Slide(panel.SIZE, 60);
        TextMesh text = Shape(5).GetComponentInChildren<TextMesh>();
        // ALIGNMENT 2 is TextAlignment.Right. Both the TextMesh and the shape's own fields take
        // the new alignment and size 60.
        Assert.Equal((TextAlignment.Right, 60, 2, 60), (text.alignment, text.fontSize, Shape(5).text_alignment, Shape(5).text_size));
    }

    [Fact]
    public void WidthPanelRunsAtTwentyTimesTheLinesWidth()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        var panel = cam.GetComponent<SliderWidth>();
        // Raised before the panel opens, so the value 10 is not clipped by the slider's maximum.
        panel.WIDTH.maxValue = 40;
        Button(cam, "Button_move");
        // Two taps on the line's lower edge, in move mode, open its width panel.
        Tap(20, 1);
        Tap(20, 1);
        Assert.True(panel.SelectLayer.activeSelf);
        Assert.Equal(10, panel.WIDTH.value);
        Slide(panel.WIDTH, 4);
        // A slider value of 4 sets an outline width of 4 / 20 = 0.2.
        Assert.Equal(0.2f, Shape(3).OutlineWidth, 5);
    }

    // Object (id 6), camera (7), mission (8) and weather (9) switches at x = 30, 34, 38, 42 on y = 10,
    // and two missions.
    static GameObject Switches()
    {
        SaveClass level = GameScene.Level();
        // Places switch n at x = 30 + (n - 6) x 4, so ids 6, 7, 8 and 9 sit at 30, 34, 38 and 42.
        switch_prop sw(int n) { var w = new switch_prop { p = new Vector3(30 + (n - 6) * 4, 10, 0), n = n }; level.sw.Add(w); return w; }
        sw(6).o.Add(new objects_trigger());
        sw(7).m.Add(new camera_trigger { v = new Vector3(1, 2, -35.5f) });
        sw(8).mi.Add(new mission_trigger());
        sw(9).w.Add(new weather_trigger());
        // These two titles become the mission switch's dropdown options.
        level.m.Add(new mission { t = "a" });
        level.m.Add(new mission { t = "b" });
        return Editor(level);
    }

    /// <summary>
    /// Selects the shape at one point and opens the panel for its kind.
    /// </summary>
    static T Panel<T>(GameObject cam, float x, float y) where T : Component
    {
        Select(cam, x, y);
        Button(cam, "Button_physic");
        return cam.GetComponent<T>();
    }

    [Fact]
    public void SwitchPanelsSetTheTriggerFields()
    {
        using var scene = new TestScene();
        GameObject cam = Switches();
        var p = Panel<SliderTrigger>(cam, 30, 10);
        Assert.True(p.SelectTrigger.activeSelf);
        Slide(p.ACTIVATE, 2); Slide(p.MASS, 1); Slide(p.ROTATE, 90); Slide(p.MOVEX, 3); Slide(p.MOVEY, -2); Slide(p.OBJECT, 1);
        // The chained assignment sets both toggles on.
        p.HIDETRIGGER.isOn = p.RELATIVE.isOn = true;
        RageSpline w = Shape(6);
        Assert.Equal((2, 1, 90, 3, -2, 1, 1, 1), (w.tr_activate, w.tr_mass, w.tr_rot, w.tr_movex, w.tr_movey, w.tr_del, w.tr_hide, w.tr_relative));

        p = Panel<SliderTrigger>(cam, 38, 10);
        Assert.True(p.SelectTriggerMission.activeSelf);
        Assert.Equal(new[] { "a", "b" }, p.MISSION_sel.options.Select(o => o.text));
        // The dropdown index is stored as mission_n.
        p.MISSION_sel.value = 1;
        Slide(p.ACTIVATE_mission, 3);
        Assert.Equal((1, 3), (Shape(8).mission_n, Shape(8).tr_activate));

        p = Panel<SliderTrigger>(cam, 42, 10);
        Assert.True(p.SelectTriggerWeather.activeSelf);
        Slide(p.TIME_OF_DAY, 500); Slide(p.SPEED_TIME, 3); Slide(p.INTENSITY, 2); Slide(p.ACTIVATE_weather, 3);
        p.RAIN.isOn = p.HIDEWeather.isOn = true;
        w = Shape(9);
        // Lightning stays 0 because only rain and hide are toggled on.
        Assert.Equal((500f, 3, 2, 3, 1, 0, 1), (w.tr_time, w.tr_speed_time, w.tr_intensity, w.tr_activate, w.tr_rain, w.tr_lightning, w.tr_hide));
    }

    [Fact]
    public void JointLinksASwitchToTwoShapesAndInvertSwapsThem()
    {
        using var scene = new TestScene();
        GameObject cam = Switches();
        // Selecting the switch, then the box, then the ground opens the joint panel. The joint
        // sets o1 = 2 and o2 = 1 in that order and adds the switch to the box's SwSpine.
        Select(cam, 30, 10, 10, 2, 0, -5);
        Button(cam, "Button_physic");
        var p = cam.GetComponent<SliderTrigger>();
        Assert.True(p.SelectTriggerJoint.activeSelf);
        p.Joint.isOn = true;
        RageSpline w = Shape(6);
        Assert.Equal((2, 1), (w.o1, w.o2));
        Assert.Contains(w, Shape(2).SwSpine);
        // INVERT swaps the two ids and sets tr_invert to 1.
        Panel<SliderTrigger>(cam, 30, 10).INVERT.onClick.Invoke();
        Assert.Equal((1, 2, 1), (w.o1, w.o2, w.tr_invert));
        Select(cam, 30, 10, 10, 2, 0, -5);
        Button(cam, "Button_physic");
        // Turning the joint off zeroes both ids and removes the switch from both shapes' SwSpine
        // lists.
        p.Joint.isOn = false;
        Assert.Equal((0, 0, false, false), (w.o1, w.o2, Shape(1).SwSpine.Contains(w), Shape(2).SwSpine.Contains(w)));
    }

    [Fact]
    public void CameraSwitchTakesTheCameraSetInItsMenu()
    {
        using var scene = new TestScene();
        GameObject cam = Switches();
        var p = Panel<SliderTrigger>(cam, 34, 10);
        Assert.True(p.SelectTriggerCamera.activeSelf);
        p.FOLLOW.isOn = true;
        Slide(p.GAZ_hel, 2);
        p.SET_camera.onClick.Invoke();
        // Fifteen frames let the camera reach the trigger's x and y, at local z 0 with unit scale.
        PlayerLoop.Frames(15);
        var draw = cam.GetComponent<Draw_my>();
        Assert.True(draw.MenuCamera.activeSelf);
        Assert.Equal((new Vector3(1, 2, 0), Vector3.one), (cam.transform.localPosition, cam.transform.localScale));
        cam.transform.position = new Vector3(7, 8, -10);
        // Accepting stores the camera's world position at that moment, together with FOLLOW and
        // GAZ_hel.
        Button(cam, "ButtonAcceptCamera");
        RageSpline w = Shape(7);
        Assert.Equal((new Vector3(7, 8, -10), 1, 2), (w.tr_cam_pos, w.tr_follow, w.tr_gaz));
        Assert.False(draw.MenuCamera.activeSelf);
    }

    [Fact]
    public void SettingsPanelChangesLightGridBackgroundAndWeather()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        var p = cam.GetComponent<SliderSetting>();
        // Raised before the panel opens, so the level's grid of 2 can be shown.
        p.GRID.maxValue = 10;
        Button(cam, "Button_setting");
        Assert.True(p.SelectSetting.activeSelf);
        Assert.Equal((0.7f, 2f, false), (p.LIGHT.value, p.GRID.value, p.B_COL.isOn));
        p.LIGHT.value = 0.3f;
        p.GRID.value = 0.5f;
        // Turning B_COL on hides Pogoda and disables Star.
        p.B_COL.isOn = true;
        var draw = cam.GetComponent<Draw_my>();
        Assert.Equal((0.3f, 0.3f, 0.5f, true, false, false), (GB.Light, cam.GetComponent<LightTime>().light_level, GB.Grid, GB.b_col_on, draw.Pogoda.activeSelf, draw.Star.enabled));
        cam.GetComponent<SliderColor>().R.value = 1;
        // BACKGROUND takes the colour panel's colour, red here once R is 1.
        p.BACKGROUND.onClick.Invoke();
        Assert.Equal(new Color(1, 0, 0, 1), Camera.main.backgroundColor);
        cam.SendMessage("Save");
        // The saved file keeps the light as the string "0.3" and the background colour as (1, 0,
        // 0).
        SaveClass saved = GameScene.Unpack<SaveClass>(Levels + "test");
        Assert.Equal(("0.3", 0.5f, true, new Vector3(1, 0, 0)), (saved.light, saved.grid, saved.b_col_on, saved.b_col));
    }

    // Types into a field and leaves it a frame later.
    static void Type(InputField f, string text)
    {
        // One frame passes between setting the text and ending the edit, so per-frame code runs on
        // the new text first.
        f.text = text;
        PlayerLoop.Frame();
        f.onEndEdit.Invoke(f.text);
    }

    [Fact]
    public void MissionRowsShowLoadedMissionsAndSetTheirOwnByIndex()
    {
        using var scene = new TestScene();
        SaveClass level = GameScene.Level();
        level.m.Add(new mission { v = 75.05f, t = "fast" });
        level.m.Add(new mission { m = 1, n = 4, t = "coins" });
        GameObject cam = Editor(level);
        var draw = cam.GetComponent<Draw_my>();
        SS[] rows = draw.parMission.GetComponentsInChildren<SS>();
        // The loaded 75.05 s shows as 1 min, 15 s and "050" ms. The second mission, with m = 1,
        // shows its count row holding "4".
        Assert.Equal(new[] { "1", "15", "050", "fast" }, new[] { rows[0].text_obj_mm, rows[0].text_obj_ss, rows[0].text_obj_ms, rows[0].text_mission }.Select(f => f.text));
        Assert.Equal((true, false, "4"), (rows[1].NMission.activeSelf, rows[1].TimeMission.activeSelf, rows[1].text_missionN.text));
        cam.SendMessage("AddMission");
        PlayerLoop.Frame();
        rows = draw.parMission.GetComponentsInChildren<SS>();
        // Typing 01, 30 and 500 gives 60 + 30 + 0.5 = 90.5 s. Setting the type to 1 switches the
        // row to the count field.
        Type(rows[2].text_obj_mm, "01"); Type(rows[2].text_obj_ss, "30"); Type(rows[2].text_obj_ms, "500");
        Type(rows[2].text_mission, "go");
        rows[2].text_missionTip.value = 1;
        Type(rows[2].text_missionN, "3");
        Assert.Equal((90.5f, "go", 1, 3), (draw.SaveJSON.m[2].v, draw.SaveJSON.m[2].t, draw.SaveJSON.m[2].m, draw.SaveJSON.m[2].n));
        Assert.Equal((true, false), (rows[2].NMission.activeSelf, rows[2].TimeMission.activeSelf));
        // Deleting the "coins" row removes it from the save at once. Its child object is gone
        // after the frame.
        rows[1].GetComponentInChildren<Button>().onClick.Invoke();
        PlayerLoop.Frame();
        Assert.Equal(new[] { "fast", "go" }, draw.SaveJSON.m.Select(m => m.t));
        Assert.Equal(2, draw.parMission.childCount);
        // rows still holds the "go" row, which now writes m[1]. This shows a row sets the mission
        // at its current index.
        Type(rows[2].text_mission, "last");
        Assert.Equal(new[] { "fast", "last" }, draw.SaveJSON.m.Select(m => m.t));
    }

    /// <summary>
    /// "5", "7", "5" pad to "005", "07", "005" and give 300 + 7 + 0.005 = 307.005 s. "75" seconds
    /// stop at 59, so the second case gives 59.05 s.
    /// </summary>
    [Theory]
    [InlineData("5", "7", "5", "005", "07", "005", 307.005f)]
    [InlineData("0", "75", "50", "000", "59", "050", 59.05f)]
    public void MissionTimeFieldsArePaddedAndSecondsStopAt59(string mm, string ss, string ms, string pmm, string pss, string pms, float secs)
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        var draw = cam.GetComponent<Draw_my>();
        cam.SendMessage("AddMission");
        PlayerLoop.Frame();
        SS row = draw.parMission.GetComponentInChildren<SS>();
        Type(row.text_obj_mm, mm); Type(row.text_obj_ss, ss); Type(row.text_obj_ms, ms);
        Assert.Equal((pmm, pss, pms), (row.text_obj_mm.text, row.text_obj_ss.text, row.text_obj_ms.text));
        Assert.Equal(secs, draw.SaveJSON.m[0].v, 3);
    }
}

// Float pairs equal to five places.
class Near : System.Collections.Generic.IEqualityComparer<(float, float)>
{
    /// <summary>
    /// Each item of the pair must be within 1e-5 of its match.
    /// </summary>
    public bool Equals((float, float) a, (float, float) b) { return System.Math.Abs(a.Item1 - b.Item1) < 1e-5 && System.Math.Abs(a.Item2 - b.Item2) < 1e-5; }
    /// <summary>
    /// The constant hash sends every comparison on to Equals.
    /// </summary>
    public int GetHashCode((float, float) a) { return 0; }
}
