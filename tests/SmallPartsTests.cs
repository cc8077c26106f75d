// The small parts, the rig tools run from the inspector and the Game helpers.
using System.IO;
using System.Linq;
using System.Reflection;
using Anima2D;
using Prime31;
using UnityEngine;
using Xunit;

public class SmallPartsTests
{
    /// <summary>
    /// Instance members of any visibility, so private Unity callbacks and private fields can be
    /// reached by name; static members are not matched.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    // As the editor calls a context-menu method, Reset or OnDrawGizmos.
    static void Call(object o, string method) => o.GetType().GetMethod(method, Any).Invoke(o, null);
    /// <summary>
    /// Reads a string-array field by name. An unknown name makes GetField return null and the call
    /// then throws; a field of another type fails the cast.
    /// </summary>
    static string[] Names(object o, string field) => (string[])o.GetType().GetField(field, Any).GetValue(o);
    /// <summary>
    /// Compares by the length of the difference with a 0.001 tolerance, so rounding from physics
    /// steps and transform math does not fail the check; both vectors go into the failure message.
    /// </summary>
    static void Near(Vector3 want, Vector3 got) => Assert.True((want - got).magnitude < 1e-3f, want + " != " + got);

    [Fact]
    public void MenuBikeFreezesFrameStopsRiderAndSpinsWheels()
    {
        using var scene = new TestScene();
        // The scene objects are built before the menu object, so they already exist when the menu
        // starts up.
        var zve = TestScene.Make("zve", typeof(HingeJoint2D));
        var rear = TestScene.Make("coleso zad", typeof(Rigidbody2D));
        var front = TestScene.Make("coleso pered", typeof(Rigidbody2D));
        var rama = TestScene.Make("rama", typeof(Rigidbody2D));
        var rider = TestScene.Make("player", typeof(hel_contr)).GetComponent<hel_contr>();
        TestScene.Make("menu", typeof(menu_hel));
        // Two frames let the menu's start-up and a following update run before any state is read.
        PlayerLoop.Frames(2);
        // FreezePosition locks x and y only, so the frame is pinned in place but can still turn.
        Assert.Equal(RigidbodyConstraints2D.FreezePosition, rama.GetComponent<Rigidbody2D>().constraints);
        Assert.False(rider.enabled);
        Assert.Equal(500f, zve.GetComponent<HingeJoint2D>().motor.motorSpeed);
        // Rigidbody2D angular velocity is in degrees per second and positive is counterclockwise,
        // so -400 spins both wheels clockwise.
        Assert.Equal(-400f, rear.GetComponent<Rigidbody2D>().angularVelocity);
        Assert.Equal(-400f, front.GetComponent<Rigidbody2D>().angularVelocity);
        // Debug.logs keeps the logged lines, so an error raised in either frame is caught here.
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Error"));
    }

    [Fact]
    public void SelectPlayerActivatesOnlyTheChosenOne()
    {
        using var scene = new TestScene();
        var players = Enumerable.Range(0, 3).Select(i => TestScene.Make("p" + i)).ToArray();
        // All three start inactive, so the check shows which one was switched on rather than which
        // one stayed on.
        foreach (var p in players) p.SetActive(false);
        TestScene.Make("sel", typeof(SelectPlayer)).GetComponent<SelectPlayer>().Players = players;
        // GB.PLAYER is the index into Players: 1 picks the middle object.
        GB.PLAYER = 1;
        PlayerLoop.Frame();
        Assert.Equal(new[] { false, true, false }, players.Select(p => p.activeSelf));
    }

    [Fact]
    public void SpJointHalvesEverySpringOnce()
    {
        using var scene = new TestScene();
        // Two springs on one object check that every spring is changed, not just the first one
        // found.
        var go = TestScene.Make("body", typeof(SpringJoint2D), typeof(SpringJoint2D), typeof(spJoint));
        var springs = go.GetComponents<SpringJoint2D>();
        springs[0].distance = 2f; springs[1].distance = 6f;
        // Three frames show the halving happens once: 2 becomes 1 and 6 becomes 3, where halving
        // every frame would give 0.25 and 0.75.
        PlayerLoop.Frames(3);
        Assert.Equal(new[] { 1f, 3f }, springs.Select(s => s.distance));
    }

    [Fact]
    public void MovePositionObjectStepsByVelocityEachFixedUpdate()
    {
        using var scene = new TestScene();
        Time.fixedDeltaTime = PlayerLoop.frameTime; // one FixedUpdate a frame
        var go = TestScene.Make("platform", typeof(Rigidbody2D), typeof(MovePositionObject));
        go.transform.position = new Vector3(1, 2, 0);
        go.GetComponent<MovePositionObject>().velocity = new Vector2(6, -3);
        // Four FixedUpdates at (6, -3) move the body by 4 × velocity × step, giving x = 1 + 24·dt
        // and y = 2 − 12·dt.
        PlayerLoop.Frames(4);
        Near(new Vector3(1 + 24 * Time.fixedDeltaTime, 2 - 12 * Time.fixedDeltaTime, 0), go.transform.position);
    }

    [Fact]
    public void SortingLayerExposerAppliesItsLayerAndOrderOnAwake()
    {
        using var scene = new TestScene();
        var go = TestScene.Make("skin", typeof(SkinnedMeshRenderer));
        // The object is inactive while the exposer is added and set up, so its Awake runs only at
        // SetActive(true), with the name and order already in place.
        go.SetActive(false);
        var ex = go.AddComponent<SortingLayerExposer>();
        ex.SortingLayerName = "player"; ex.SortingOrder = 7;
        go.SetActive(true);
        var r = go.GetComponent<SkinnedMeshRenderer>();
        Assert.Equal(("player", 7), (r.sortingLayerName, r.sortingOrder));
    }

    [Fact]
    public void SkinnedMeshLogsEachVertexWeight()
    {
        using var scene = new TestScene();
        var go = TestScene.Make("skin", typeof(SkinnedMeshRenderer));
        // The first weights are 0.25 and 1, and these floats print as "0.25" and "1", as in the
        // expected log lines.
        go.GetComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { boneWeights = new[] { new BoneWeight { weight0 = 0.25f }, new BoneWeight { weight0 = 1f } } };
        go.AddComponent<SkinnedMesh>();
        PlayerLoop.Frame();
        // Only lines beginning with "nn" are compared, and in vertex order, so other logging does
        // not affect the check.
        Assert.Equal(new[] { "nn 0.25", "nn 1" }, Debug.logs.Where(l => l.StartsWith("nn")));
    }

    [Fact]
    public void LightObjectKeepsItsFieldsInPlayAndInACopy()
    {
        using var scene = new TestScene();
        var light = TestScene.Make("s", typeof(LightObject)).GetComponent<LightObject>();
        (light.width, light.height, light.intensity, light.tip, light.locked) = (3, 4, 0.5f, 2, 1);
        // Two frames run first, so the fields must survive start-up before the copy is taken.
        PlayerLoop.Frames(2);
        // Instantiate copies serialized fields only, so a field that is not serialized comes back
        // at its default value in the copy.
        var copy = Object.Instantiate(light.gameObject).GetComponent<LightObject>();
        Assert.Equal((3, 4, 0.5f, 2, 1), (copy.width, copy.height, copy.intensity, copy.tip, copy.locked));
    }

    // Markers ob0..ob2, each with a collider; each one's line runs from itself to the one before, ob0's
    // closes to the last. The mouse presses on a marker, moves and releases.
    [Theory]
    [InlineData(1, 2)]
    [InlineData(2, 0)]
    public void MovCrestDragMovesMarkerAndTheLinesFollow(int dragged, int follower)
    {
        using var scene = new TestScene();
        var cam = TestScene.Make("cam", typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        // The markers lie one unit apart on x. With square colliders of half-size 0.4, a press
        // hits a marker only within 0.4 of its centre on each axis.
        Vector3[] at = { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0) };
        for (int i = 0; i < 3; i++)
        {
            var m = TestScene.Make("ob" + i, typeof(LineRenderer), typeof(Mov_crest), typeof(PolygonCollider2D));
            m.transform.position = at[i];
            m.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.4f, -0.4f), new Vector2(0.4f, -0.4f), new Vector2(0.4f, 0.4f), new Vector2(-0.4f, 0.4f) };
            var line = m.GetComponent<LineRenderer>();
            line.positionCount = 2;
            // Point 0 is the marker itself and point 1 is the previous marker: (i + 2) % 3 is i −
            // 1 wrapped, so ob0 links to ob2.
            line.SetPosition(0, at[i]); line.SetPosition(1, at[(i + 2) % 3]);
            // GB.pointMarker is static; TestScene gives it a fresh list for each test, so only
            // these three markers are in it.
            GB.pointMarker.Add(m);
        }
        var marker = GB.pointMarker[dragged].GetComponent<Mov_crest>();
        Camera c = cam.GetComponent<Camera>();
        // Moves the mouse to a world point's screen position, sets the left button and runs one
        // frame, so each call is one frame of input.
        void Mouse(Vector3 world, bool down)
        {
            Vector3 p = c.WorldToScreenPoint(world);
            Input.mousePosition = new Vector3(p.x, p.y, 0);
            Input.SetMouseButton(0, down);
            PlayerLoop.Frame();
        }
        // A press, move and release away from every collider must leave every marker where it was.
        Mouse(new Vector3(3, -3, 0), true);
        Mouse(new Vector3(2, 3, 0), true);
        Mouse(new Vector3(2, 3, 0), false);
        Assert.Equal(at, GB.pointMarker.Select(m => m.transform.position));
        // The press lands 0.3 right of and above the centre, inside the collider. The marker keeps
        // that grab offset, so moving the cursor to (3, 4) leaves it at (2.7, 3.7).
        Mouse(at[dragged] + new Vector3(0.3f, 0.3f, 0), true);
        Mouse(new Vector3(3, 4, 0), true);
        // A further held frame at the same point must not move the marker again.
        Mouse(new Vector3(3, 4, 0), true);
        Mouse(new Vector3(3, 4, 0), false);
        var to = new Vector3(2.7f, 3.7f, 0);
        Near(to, marker.transform.position);
        Bounds own = GB.pointMarker[dragged].GetComponent<LineRenderer>().bounds, next = GB.pointMarker[follower].GetComponent<LineRenderer>().bounds;
        // The dragged marker's own line now runs from its new place to the marker before it.
        // dragged − 1 needs dragged ≥ 1, which holds in both cases.
        Near(Vector3.Min(to, at[dragged - 1]), own.min); Near(Vector3.Max(to, at[dragged - 1]), own.max);
        // The follower's line ends at the dragged marker: for ob1 that is ob2, and for ob2 it is
        // ob0, through the wrap.
        Near(Vector3.Min(to, at[follower]), next.min); Near(Vector3.Max(to, at[follower]), next.max);
    }

    [Fact]
    public void LoadPoseSavesBonesToResourcesAndStartPutsThemBack()
    {
        using var scene = new TestScene();
        // dataPath points into the per-test folder, so the saved pose goes into a Resources folder
        // that Dispose deletes.
        Application.dataPath = Path.Combine(scene.Data, "assets");
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources"));
        var rig = TestScene.Make("rig");
        var b1 = TestScene.Child(rig, "b1", typeof(Bone2D)).transform;
        var b2 = TestScene.Child(b1.gameObject, "b2", typeof(Bone2D)).transform;
        (b1.localPosition, b1.localScale, b1.localRotation) = (new Vector3(1, 2, 0), new Vector3(2, 2, 1), Quaternion.Euler(0, 0, 30));
        (b2.localPosition, b2.localRotation) = (new Vector3(0.5f, 0, 0), Quaternion.Euler(0, 0, -45));
        var pose = rig.AddComponent<load_pose>();
        pose.NamePos = "pose";
        // SavePos is invoked by reflection, as the editor runs a context-menu method.
        Call(pose, "SavePos");
        // File existence is checked right away, before the bones are cleared and a frame runs.
        bool written = File.Exists(Path.Combine(Application.dataPath, "Resources", "pose.json"));
        // Every bone goes back to the identity transform, so only a reload can restore the saved
        // values.
        foreach (var b in new[] { b1, b2 }) (b.localPosition, b.localScale, b.localRotation) = (Vector3.zero, Vector3.one, Quaternion.identity);
        // This frame runs Start, which must put back the saved positions, scales and rotations.
        PlayerLoop.Frame();
        Application.dataPath = null;
        Assert.True(written);
        Near(new Vector3(1, 2, 0), b1.localPosition); Near(new Vector3(2, 2, 1), b1.localScale);
        Near(new Vector3(0.5f, 0, 0), b2.localPosition);
        // Unity's Quaternion == compares with a small tolerance, so rounding from the JSON round
        // trip does not fail it.
        Assert.True(b1.localRotation == Quaternion.Euler(0, 0, 30) && b2.localRotation == Quaternion.Euler(0, 0, -45));
    }

    [Fact]
    public void ViewSkeletonResetSetsRootMaterialsOrderAndPinsParNodesOnce()
    {
        using var scene = new TestScene();
        var head = TestScene.Make("p_Head", typeof(MeshRenderer));
        // hel_a is expected to take this sorting order of 7 from p_Head.
        head.GetComponent<MeshRenderer>().sortingOrder = 7;
        var arm = TestScene.Make("p_l_arm", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        var root = TestScene.Make("bones");
        var hel = TestScene.Child(root, "hel_a", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        var leg = TestScene.Child(root, "l_leg_t", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        var par = TestScene.Child(root, "l_arm_par");
        var view = TestScene.Make("view", typeof(ViewSkeleton)).GetComponent<ViewSkeleton>();
        view.rootNode = root.transform;
        // Reset runs twice, so the single joint checked below shows a repeated Reset does not add
        // a second one.
        view.Reset();
        view.Reset();
        // OnDrawGizmos is invoked as the editor calls it, and it must not throw.
        Call(view, "OnDrawGizmos");
        // Four matches bones plus its three children.
        Assert.Equal(4, view.childNodes.Length);
        Near(new Vector3(-1.41f, 7.21f, 0), root.transform.localPosition);
        Assert.True(root.transform.localRotation == Quaternion.Euler(0, 180, 0));
        Near(new Vector3(5.26315784f, 5.26315784f, 1), root.transform.localScale);
        Assert.Equal(("hel_a", "l_leg_t"), (hel.sharedMaterial.name, leg.sharedMaterial.name));
        Assert.Equal(("player", 7, "Default"), (hel.sortingLayerName, hel.sortingOrder, leg.sortingLayerName));
        // Assert.Single fails if the par node carries more than one FixedJoint2D, and the joint
        // must connect to p_l_arm's body.
        var joint = Assert.Single(par.GetComponents<FixedJoint2D>());
        Assert.Same(arm, joint.connectedBody);
        var body = par.GetComponent<Rigidbody2D>();
        // The pinned par body is interpolated, has a mass of 0.0001 and no angular drag.
        Assert.Equal((RigidbodyInterpolation2D.Interpolate, 0.0001f, 0f), (body.interpolation, body.mass, body.angularDrag));
    }

    [Fact]
    public void GetLevelsListsOnlyFilesWithoutADot()
    {
        using var scene = new TestScene();
        string dir = Directory.CreateDirectory(Path.Combine(scene.Data, "levels")).FullName;
        // Two plain files and one with an extension: only a and b may be listed.
        foreach (var f in new[] { "b", "a", "a.jpg" }) File.WriteAllText(Path.Combine(dir, f), "");
        var names = TestScene.Make("names", typeof(LevelName)).GetComponent<LevelName>();
        // A stale entry checks that the list is rebuilt rather than appended to.
        names.l.Add("old");
        Call(names, "GetLevels");
        // The names are sorted before comparing, because directory listing order is not fixed.
        Assert.Equal(new[] { "a", "b" }, names.l.OrderBy(n => n));
    }

    [Fact]
    public void AddObjFillsArraysFromTheNamedObjects()
    {
        using var scene = new TestScene();
        var hel = TestScene.Make("player", typeof(hel_contr)).GetComponent<hel_contr>();
        // Objects are made from the component's own name arrays, so the check follows any change
        // to those lists.
        foreach (var n in Names(hel, "add_physic")) TestScene.Make(n, typeof(SpringJoint2D));
        var cut = TestScene.Make("cut", typeof(cutting)).GetComponent<cutting>();
        foreach (var n in Names(cut, "add_objects")) TestScene.Make(n, typeof(SkinnedMeshRenderer));
        foreach (var n in Names(cut, "add_physic")) TestScene.Make(n, typeof(HingeJoint2D));
        // p_Tors_a is made as well, for obj_Tors_a.
        foreach (var n in Names(cut, "add_bone").Append("p_Tors_a")) TestScene.Make(n);
        Call(hel, "AddObj");
        Call(cut, "AddObj");
        // Each filled array must match its name list position by position.
        Assert.Equal(Names(hel, "add_physic"), hel.joint.Select(j => j.name));
        Assert.Equal(Names(cut, "add_objects"), cut.Skin.Select(s => s.name));
        Assert.Equal(Names(cut, "add_physic"), cut.joint.Select(j => j.name));
        Assert.Equal(Names(cut, "add_bone"), cut.Bone.Select(b => b.name));
        Assert.Equal("p_Tors_a", cut.obj_Tors_a.name);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PlaySoundPlaysOnlyWhileSoundsIsOn(bool on)
    {
        using var scene = new TestScene();
        // Game.sounds is static; TestScene sets it back for every test.
        Game.sounds = on;
        var source = TestScene.Make("audio", typeof(AudioSource)).GetComponent<AudioSource>();
        var clip = new AudioClip { name = "gas" };
        Game.PlaySound(source, clip, 0.5f, 2f);
        // When sound is off the source keeps its defaults: not playing, no clip, and volume and
        // pitch of 1.
        Assert.Equal((on, on ? clip : null, on ? 0.5f : 1f, on ? 2f : 1f), (source.isPlaying, source.clip, source.volume, source.pitch));
    }

    [Fact]
    public void BoolsAreStoredAsOneOrZeroAndAnythingElseReadsFalse()
    {
        using var scene = new TestScene();
        Game.SetBool("on", true);
        Game.SetBool("off", false);
        // Stored directly as 2, to show that GetBool treats only 1 as true.
        PlayerPrefs.SetInt("two", 2);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("on"), PlayerPrefs.GetInt("off")));
        // "none" was never stored, so GetInt returns its default of 0, which reads as false.
        Assert.Equal(new[] { true, false, false, false }, new[] { "on", "off", "two", "none" }.Select(Game.GetBool));
    }

    [Fact]
    public void CameraAxisFlagsCombine()
    {
        // Two separate bits combine, and neither flag contains the other.
        var both = CameraAxis.Horizontal | CameraAxis.Vertical;
        Assert.True(both.HasFlag(CameraAxis.Horizontal) && both.HasFlag(CameraAxis.Vertical) && !CameraAxis.Horizontal.HasFlag(CameraAxis.Vertical));
    }
}
