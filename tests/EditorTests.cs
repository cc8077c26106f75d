// The level editor's jobs: a new level, drawing, placing lights, texts and switches, selecting
// and changing shapes, all through the mouse on the editor camera.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test opens a TestScene in a using declaration, so it is disposed when the test ends; the
/// editor is then driven only through EditorScene's mouse and key helpers and sent messages, and
/// results are read from the static Draw_my collections (all_object, object_sel, all_group) and GB
/// fields.
/// </summary>
public class EditorTests
{
    [Fact]
    public void NewLevelAsksForANameOfMoreThanTwoCharacters()
    {
        using var scene = new TestScene();
        GameObject cam = EditorScene.Build();
        // One frame lets the freshly woken editor run an update; the test then expects the
        // new-level keyboard open, with the tip "create level" and the help menu showing.
        PlayerLoop.Frame();
        var draw = cam.GetComponent<Draw_my>();
        Assert.True(draw.KeyboardGroup.activeSelf);
        Assert.Equal("create level", GB.keyboard_tip);
        Assert.True(draw.MenuHelpMobile.activeSelf);
        var keyboard = cam.GetComponent<Keyboard17>();
        // "ab" is the boundary case: a name needs more than two characters, so OkText must refuse
        // it and leave GB.LevelName null.
        keyboard.field[0].text = "ab";
        cam.SendMessage("OkText");
        Assert.Null(GB.LevelName);
        Assert.Equal("The level name must contain more than two characters", EditorScene.Popup(cam));
        // Answering "okay" must return to the keyboard with the blur still on, so a name can be
        // typed again.
        EditorScene.Answer(cam, "okay");
        Assert.True(draw.KeyboardGroup.activeSelf && cam.GetComponent<RapidBlurEffect>().enabled);
        keyboard.field[0].text = "my level";
        cam.SendMessage("OkText");
        // The expected "my_level" shows the space in "my level" turned into an underscore.
        Assert.Equal("my_level", GB.LevelName);
        Assert.False(draw.KeyboardGroup.activeSelf || cam.GetComponent<RapidBlurEffect>().enabled);
    }

    [Fact]
    public void CancelOnTheNewLevelKeyboardLeavesTheEditor()
    {
        using var scene = new TestScene();
        // The real "editor" scene is loaded here because cancelling must change scenes; the
        // handler builds the editor each time that scene loads.
        SceneManager.sceneLoaded += (s, m) => { if (s.name == "editor") EditorScene.Build(); };
        SceneManager.LoadScene("editor");
        // Two frames let the load finish and the built camera wake before Camera.main is used.
        PlayerLoop.Frames(2);
        Camera.main.SendMessage("CancelText");
        // RunUntil waits for "menu" to become the active scene; one frame later the editor's root
        // objects must be gone.
        Assert.True(TestScene.RunUntil(() => SceneManager.GetActiveScene().name == "menu"));
        PlayerLoop.Frame();
        Assert.Null(GameObject.Find("Objects"));
        Assert.Null(GameObject.Find("Special"));
    }

    // A new level named "test".
    static GameObject Editor()
    {
        // A frame for the name keyboard to open, then "test" is accepted, so each test below
        // starts on an empty named level.
        GameObject cam = EditorScene.Build();
        PlayerLoop.Frame();
        cam.GetComponent<Keyboard17>().field[0].text = "test";
        cam.SendMessage("OkText");
        return cam;
    }

    static void Click(GameObject cam, string button)
    {
        // Unlike EditorScene.Choose, which runs one frame, this waits ten frames to give the
        // editor time to finish what the button starts.
        System.Array.Find(cam.GetComponent<Draw_my>().MenuButtons, b => b.name == button).onClick.Invoke();
        PlayerLoop.Frames(10);
    }

    static RageSpline Shape(string name)
    {
        // Single throws unless exactly one RageSpline has the name, so each test relies on its
        // tool making one shape of that name.
        return Object.FindObjectsOfType<RageSpline>().Single(r => r.name == name);
    }

    // The shape's collider spans these world corners (to a thousandth).
    static void AssertBounds(RageSpline rs, float x0, float y0, float x1, float y1)
    {
        Bounds b = rs.GetComponent<PolygonCollider2D>().bounds;
        // A tolerance comparer is used because collider bounds rarely match whole numbers exactly;
        // each of min.x, min.y, max.x and max.y may differ by under 0.001.
        Assert.Equal(new[] { x0, y0, x1, y1 }, new[] { b.min.x, b.min.y, b.max.x, b.max.y }, (u, v) => System.Math.Abs(u - v) < 0.001f);
    }

    static Vector2[] WorldPoints(RageSpline rs)
    {
        // Spline points are local to the shape, so TransformPoint turns them into world points;
        // the cast drops z.
        return rs.spline.points.Select(p => (Vector2)rs.transform.TransformPoint(p.point)).ToArray();
    }

    [Fact]
    public void PolygonFromTappedPointsOnTheGrid()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Click(cam, "Button_grid");
        Click(cam, "Button_polygon");
        // With the grid on, taps snap to whole units: (0.2, -0.1) to (0, 0), (3.9, 0.3) to (4, 0)
        // and (4.1, 2.8) to (4, 3), the points expected below.
        EditorScene.Tap(0.2f, -0.1f);
        EditorScene.Tap(3.9f, 0.3f);
        EditorScene.Tap(4.1f, 2.8f);
        Click(cam, "Button_create");
        RageSpline p = Shape("p");
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 3) }, WorldPoints(p));
        // The triangle's long side runs along y = 0.75x, so (3, 1) lies under it and inside, while
        // (1, 2) lies above it and outside.
        Assert.True(p.GetComponent<PolygonCollider2D>().OverlapPoint(new Vector2(3, 1)));
        Assert.False(p.GetComponent<PolygonCollider2D>().OverlapPoint(new Vector2(1, 2)));
    }

    [Theory]
    [InlineData("Button_box", "b")]
    [InlineData("Button_circle", "c")]
    public void BoxAndCircleSpanTheDrag(string tool, string name)
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Click(cam, tool);
        // Both tools are expected to fit their shape to the dragged rectangle, from (-1, -1) to
        // (3, 2).
        EditorScene.DragTo(-1, -1, 3, 2);
        AssertBounds(Shape(name), -1, -1, 3, 2);
    }

    [Fact]
    public void LineFromTappedPointsWithTheWidthPanel()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Click(cam, "Button_line");
        EditorScene.Tap(0, 0);
        EditorScene.Tap(3, 0);
        // After two taps the line tool is expected to show the width panel (SliderWidth's
        // SelectLayer) before the line is created.
        Assert.True(cam.GetComponent<SliderWidth>().SelectLayer.activeSelf);
        Click(cam, "Button_create");
        RageSpline l = Shape("l");
        Assert.Equal(RageSpline.Physics.Line, l.physics);
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(3, 0) }, WorldPoints(l));
        // For a horizontal line the collider's height is expected to equal the outline width, to
        // four decimal places.
        Assert.Equal(l.OutlineWidth, l.GetComponent<PolygonCollider2D>().bounds.size.y, 4);
    }

    [Theory]
    [InlineData("Button_light", "s")]
    [InlineData("Button_text", "t")]
    [InlineData("Button_switch_object", "w")]
    [InlineData("Button_switch_camera", "w")]
    [InlineData("Button_switch_mission", "w")]
    [InlineData("Button_switch_checkpoint", "w")]
    [InlineData("Button_switch_weather", "w")]
    public void ToolPlacesItsObjectWhereThePressEnds(string tool, string name)
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Click(cam, tool);
        // Ten steps give a long press; each tool is expected to place its object at the release
        // point (2, 1), not at the press point, and to register it in all_object.
        EditorScene.DragTo(0, 0, 2, 1, 10);
        RageSpline placed = Shape(name);
        Assert.Equal(new Vector2(2, 1), (Vector2)placed.transform.position);
        Assert.Contains(placed, Draw_my.all_object.Values);
    }

    [Fact]
    public void DoubleTapOnATextEditsIt()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Click(cam, "Button_text");
        EditorScene.Tap(2, 1, 10);
        // With the select tool on, two taps on the text are expected to open the text keyboard.
        Click(cam, "Button_move");
        EditorScene.Tap(2, 1);
        EditorScene.Tap(2, 1);
        var draw = cam.GetComponent<Draw_my>();
        Assert.True(draw.KeyboardTextGroup.activeSelf);
        draw.KeyboardText.text = "Hello";
        // The edit is confirmed by message, as the keyboard's enter would, and must reach the
        // text's TextMesh.
        cam.SendMessage("enter_edit_text");
        Assert.Equal("Hello", Shape("t").GetComponentInChildren<TextMesh>().text);
    }

    // A box drawn with the box tool, then the select tool with nothing selected.
    static RageSpline Box(GameObject cam, float x0, float y0, float x1, float y1)
    {
        Click(cam, "Button_box");
        EditorScene.DragTo(x0, y0, x1, y1);
        // GB.Rage is read straight after the drag, where it is expected to hold the box just
        // drawn.
        RageSpline box = GB.Rage;
        Click(cam, "Button_move");
        // (-8, 4) lies away from every shape these tests draw, so tapping there leaves the
        // selection empty.
        EditorScene.Tap(-8, 4);
        return box;
    }

    [Fact]
    public void TapSelectsAndDragMovesTheSelection()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        RageSpline box = Box(cam, 0, 0, 2, 2);
        Assert.Empty(Draw_my.object_sel);
        EditorScene.Tap(1, 1);
        Assert.Equal(new[] { box }, Draw_my.object_sel);
        // The drag moves by (3, -2), so the box at (0, 0)-(2, 2) must end at (3, -2)-(5, 0).
        EditorScene.DragTo(1, 1, 4, -1);
        AssertBounds(box, 3, -2, 5, 0);
    }

    [Fact]
    public void RotateTurnsAndSizePointScalesTheSelection()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        RageSpline box = Box(cam, -2, -1, 2, 1);
        EditorScene.Tap(0, 0);
        Click(cam, "Button_rotate");
        // Dragging from (3, 0) to (0, 3) around the box's centre is a quarter turn, so the 4 by 2
        // box at (-2, -1)-(2, 1) becomes (-1, -2)-(1, 2).
        EditorScene.DragTo(3, 0, 0, 3, 8);
        AssertBounds(box, -1, -2, 1, 2);
        // Rotate is clicked again to leave that mode before scaling.
        Click(cam, "Button_rotate");
        Click(cam, "Button_scale");
        // Dragging the size point 2 units right is expected to widen the box from 2 to 4 while its
        // left edge stays at -1.
        EditorScene.DragTo(1.2f, 0, 3.2f, 0);
        AssertBounds(box, -1, -2, 3, 2);
    }

    [Fact]
    public void PointsAreAddedMovedAndGivenHandles()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        RageSpline box = Box(cam, 0, 0, 4, 4);
        // A double tap on a selected shape is expected to enter point editing: the box becomes
        // "b_edit" and shows one marker per corner.
        EditorScene.Tap(2, 2);
        EditorScene.Tap(2, 2);
        Assert.Equal("b_edit", box.name);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("point").Count(m => m.name.StartsWith("Point")));
        Click(cam, "Button_addpoint");
        // The tap near the bottom edge is expected to add a point at (2, 0) on that edge, as index
        // 1 between the first two corners; the second click ends adding.
        EditorScene.Tap(2, 0.2f);
        Click(cam, "Button_addpoint");
        Assert.Equal(new Vector2(2, 0), WorldPoints(box)[1]);
        EditorScene.DragTo(2, 0, 2, -1);
        Assert.Equal(new Vector2(2, -1), WorldPoints(box)[1]);
        Assert.False(GameObject.Find("HandleIn 0").GetComponent<RageSpline>().Visible);
        // A double tap on corner 0 is expected to show its handles, the in-handle 1 unit left of
        // the corner.
        EditorScene.Tap(0, 0);
        EditorScene.Tap(0, 0);
        Assert.True(GameObject.Find("HandleIn 0").GetComponent<RageSpline>().Visible);
        Assert.Equal(new Vector3(-1, 0, 0), box.GetInControlPositionWorldSpace(0));
    }

    [Fact]
    public void SelectBoxSelectsTheShapesItCovers()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        RageSpline a = Box(cam, 0, 0, 2, 2), b = Box(cam, 4, 0, 6, 2);
        // B starts the select box, and as in DragTo the first small move begins it.
        EditorScene.Key(KeyCode.B);
        EditorScene.MoveTo(-1, -1);
        EditorScene.Press(true);
        EditorScene.MoveTo(-0.9f, -1);
        EditorScene.MoveTo(3, 3);
        // the physics: the box's trigger meets the shapes inside it
        GameObject box = GameObject.Find("sel_box");
        Bounds area = box.GetComponent<PolygonCollider2D>().bounds;
        foreach (RageSpline r in new[] { a, b })
        {
            Bounds rb = r.GetComponent<PolygonCollider2D>().bounds;
            // The select box spans (-1, -1)-(3, 3), so only a at (0, 0)-(2, 2) lies wholly inside
            // it; b at (4, 0)-(6, 2) does not.
            if (rb.min.x >= area.min.x && rb.min.y >= area.min.y && rb.max.x <= area.max.x && rb.max.y <= area.max.y)
                box.SendMessage("OnTriggerEnter2D", r.GetComponent<Collider2D>());
        }
        EditorScene.Press(false);
        Assert.Equal(new[] { a }, Draw_my.object_sel);
        // Unity's bool check is false for a destroyed object, so this expects the select box
        // removed on release.
        Assert.False(box);
    }

    [Fact]
    public void DeleteRemovesTheUnlockedSelection()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        RageSpline a = Box(cam, 0, 0, 2, 2), b = Box(cam, 4, 0, 6, 2);
        EditorScene.Tap(1, 1);
        Click(cam, "Button_lock");
        // Shift adds b to the selection, so both the locked a and the unlocked b are selected
        // before erasing.
        Input.SetKey(KeyCode.LeftShift, true);
        EditorScene.Tap(5, 1);
        Input.SetKey(KeyCode.LeftShift, false);
        Assert.Equal(2, Draw_my.object_sel.Count);
        Click(cam, "Button_erase");
        Assert.True(a);
        Assert.False(b);
        // Only the unlocked b is erased, leaving a's id as the sole key in all_object.
        Assert.Equal(new[] { a.id }, Draw_my.all_object.Keys);
    }

    [Fact]
    public void GroupSelectsTogetherUntilUngrouped()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        RageSpline a = Box(cam, 0, 0, 2, 2), b = Box(cam, 4, 0, 6, 2);
        EditorScene.Tap(1, 1);
        Input.SetKey(KeyCode.LeftShift, true);
        EditorScene.Tap(5, 1);
        Input.SetKey(KeyCode.LeftShift, false);
        EditorScene.Key(KeyCode.G);
        // The group's ids are sorted so the check does not depend on the order they were added.
        Assert.Equal(new[] { a.id, b.id }, Draw_my.all_group[a.group].g.OrderBy(i => i));
        // After clearing the selection, a tap on a alone is expected to select its whole group,
        // two shapes.
        EditorScene.Tap(-8, 4);
        EditorScene.Tap(1, 1);
        Assert.Equal(2, Draw_my.object_sel.Count);
        EditorScene.Key(KeyCode.U);
        // U is expected to clear both shapes' group fields and empty all_group.
        Assert.Equal(0, a.group + b.group);
        Assert.Empty(Draw_my.all_group);
    }

    [Fact]
    public void CopyPastePlacesCopiesWithNewIds()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        RageSpline a = Box(cam, 0, 0, 2, 2);
        EditorScene.Tap(1, 1);
        Input.SetKey(KeyCode.LeftControl, true);
        EditorScene.Key(KeyCode.C);
        EditorScene.Key(KeyCode.V);
        Input.SetKey(KeyCode.LeftControl, false);
        // The copy is looked up by id 2: a holds id 1, and new ids take the lowest free number, as
        // tested further on.
        RageSpline copy = Draw_my.all_object[2];
        Assert.NotEqual(a, copy);
        Assert.Equal(new[] { copy }, Draw_my.object_sel);
        Assert.Equal(a.spline.points.Select(p => p.point), copy.spline.points.Select(p => p.point));
    }

    [Fact]
    public void WheelZoomsAndDepthSliderMovesTheCamera()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Camera view = cam.GetComponent<Camera>();
        EditorScene.MoveTo(2, 1);
        Vector3 mouse = Input.mousePosition;
        float Width() => view.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - view.ScreenToWorldPoint(Vector3.zero).x;
        float width = Width();
        Input.SetAxis("Mouse ScrollWheel", 0.1f);
        PlayerLoop.Frame();
        // The screen width in world units falls by 10% (checked below), so the orthographic size
        // drops from 5 to 4.5.
        Assert.Equal(4.5f, view.orthographicSize);
        Assert.True(cam.transform.position.x > 0 && cam.transform.position.y > 0);
        Vector3 under = view.ScreenToWorldPoint(mouse);
        // The zoom keeps the world point under the mouse at (2, 1), which needs the camera to move
        // towards it, into positive x and y.
        Assert.Equal((2f, 1f), (Mathf.Round(under.x * 1000) / 1000, Mathf.Round(under.y * 1000) / 1000));
        Assert.Equal(width * 0.9f, Width(), 3);
        Input.SetAxis("Mouse ScrollWheel", -0.1f);
        // Forty frames of zooming out are expected to stop at the largest size, 20.
        PlayerLoop.Frames(40);
        Input.SetAxis("Mouse ScrollWheel", 0);
        Assert.Equal(20f, view.orthographicSize);
        // Setting the DEPTH slider is expected to set GB.Depth and move the camera's local z with
        // it.
        cam.GetComponent<Draw_my>().DEPTH.value = 1;
        Assert.Equal(1, GB.Depth);
        Assert.Equal(1, cam.transform.localPosition.z);
    }

    [Fact]
    public void PipetteTakesTheShapesColour()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Image colour = cam.GetComponent<Draw_my>().ColorButton;
        colour.color = new Color(1, 0, 0, 1);
        Box(cam, 0, 0, 2, 2);
        colour.color = new Color(0, 0, 1, 1);
        Click(cam, "Button_pipet");
        // The pipette is expected to copy the red box's colour back onto the colour button,
        // replacing the blue.
        EditorScene.Tap(1, 1);
        Assert.Equal(new Color(1, 0, 0, 1), colour.color);
    }

    [Fact]
    public void PolygonOfTwoPointsIsDropped()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        Click(cam, "Button_polygon");
        EditorScene.Tap(0, 0);
        EditorScene.Tap(4, 0);
        // Two points make no polygon: creating is expected to leave no "p" shape and nothing in
        // all_object.
        Click(cam, "Button_create");
        Assert.DoesNotContain(Object.FindObjectsOfType<RageSpline>(), r => r.name.StartsWith("p"));
        Assert.Empty(Draw_my.all_object);
    }

    [Theory]
    [InlineData(new[] { 1, 3 }, 2)]
    [InlineData(new[] { 1, 2 }, 3)]
    public void NewIdsAndGroupIdsTakeTheLowestFreeNumber(int[] taken, int expected)
    {
        using var scene = new TestScene();
        var draw = Editor().GetComponent<Draw_my>();
        // Ids and group ids are both taken, so with {1, 3} the lowest free number is 2, and with
        // {1, 2} it is 3.
        foreach (int i in taken)
        {
            Draw_my.all_object.Add(i, new GameObject().AddComponent<RageSpline>());
            Draw_my.all_object[i].id = i;
            Draw_my.all_group.Add(i, new groupClass());
        }
        var rs = new GameObject().AddComponent<RageSpline>();
        Assert.Equal(expected, draw.GetIdGroup(rs));
        Assert.Equal(expected, draw.GetId(rs));
        // GetId is expected to register the shape under the id it returns.
        Assert.Equal(rs, Draw_my.all_object[expected]);
    }

    [Fact]
    public void LockedShapesStayAndOtherLayersAreNotSelected()
    {
        using var scene = new TestScene();
        GameObject cam = Editor();
        RageSpline box = Box(cam, 0, 0, 2, 2);
        EditorScene.Tap(1, 1);
        Click(cam, "Button_lock");
        // A locked shape is expected to stay where it is when dragged.
        EditorScene.DragTo(1, 1, 3, 1);
        AssertBounds(box, 0, 0, 2, 2);
        EditorScene.Tap(-8, 4);
        cam.GetComponent<Draw_my>().DEPTH.value = 1;
        // The slider now shows depth 1 while the box is at depth 0, so the tap is expected to
        // select nothing.
        EditorScene.Tap(1, 1);
        Assert.Empty(Draw_my.object_sel);
        EditorScene.Tap(1, 1);
        // After the second tap the editor is expected to be back at depth 0, though the slider was
        // set to 1.
        Assert.Equal(0, GB.Depth);
    }
}
