// The game scene's jobs: a level made here is loaded, ridden, fallen, switched, finished,
// paused and left through the real classes on the player loop.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test builds a level with GameScene and opens it with GameScene.Play. It then drives the
/// scripts by keys, messages and clicks, and reads the results back from components, GB fields and
/// the files Pack and Unpack share.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Joins every log line that begins with "Error"; tests compare the result with "" to assert
    /// that none was logged.
    /// </summary>
    static string Errors() { return string.Join("\n", Debug.logs.Where(l => l.StartsWith("Error"))); }

    /// <summary>
    /// Reads a component of the object the level loaded under the given id.
    /// </summary>
    static T Of<T>(int id) where T : Component { return Draw_my.all_object[id].GetComponent<T>(); }

    [Fact]
    public void LoadBuildsShapesLightsTextsSwitchesPlayerAndMissions()
    {
        using var scene = new TestScene();
        SaveClass level = GameScene.Level();
        // The ground's extra fields are changed from their defaults, so the renderer and collider
        // checks below read values the load had to set.
        level.obj[0].i = 1; level.obj[0].l = 3; level.obj[0].f = 5; level.obj[0].b = 50;
        // Box 2 with m = 20 must load as a dynamic body of mass 20. Shape 3 is the switch's
        // trigger, with shape 2 as its only target.
        level.obj.Add(GameScene.Shape("b", 2, 10, 0, 2, 2));
        level.obj[1].m = 20;
        level.obj.Add(GameScene.Shape("p", 3, 20, 0, 2, 2));
        level.obj[2].o = 1;
        level.lig.Add(new lights_prop { p = new Vector3(5, 5, 0), c = new Vector4(1, 0, 0, 1), w = 20, h = 20, i = 0.8f, n = 4 });
        level.tex.Add(new text_prop { p = new Vector3(0, 3, 0), t = "Hello", c = new Vector4(0, 1, 0, 1), s = 30, n = 5 });
        level.sw.Add(new switch_prop { o1 = 3, o2 = 2, o = { new objects_trigger { d = 2 } } });
        level.player = new Vector2(3, 1);
        level.b_col_on = true;
        level.light = "0.8";
        level.m.Add(new mission { m = 0, v = 30, t = "Fast" });
        level.m.Add(new mission { m = 1, n = 3, t = "Coins" });
        // A best file is written first. 75.4321 seconds shows as "01:15:432" (1 minute, 15
        // seconds, 432 ms), and the progress entry m = 1, n = 2 makes the Coins row read "2 / 3".
        Directory.CreateDirectory(Path.GetDirectoryName(GameScene.Best));
        File.WriteAllBytes(GameScene.Best, GameScene.Pack(new SaveBestClass { b = 75.4321f, lev_progress = { new lev_p { m = 1, n = 2 } } }));
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // Under this culture, light "0.8" must still load as 0.8; the old culture is put back
        // right after Play.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // a device with a decimal comma
        GameObject cam = GameScene.Play(level);
        System.Globalization.CultureInfo.CurrentCulture = culture;

        RageSpline ground = Draw_my.all_object[1];
        // The ground is 100 wide and 4 high, so corner 2 sits at (50, 2) in its own space.
        Assert.Equal(new Vector3(50, 2, 0), ground.spline.points[2].point);
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1), ground.fillColor1);
        Assert.Equal(("z 1", 3), (Of<Renderer>(1).sortingLayerName, Of<Renderer>(1).sortingOrder));
        PolygonCollider2D col = Of<PolygonCollider2D>(1);
        Assert.Equal((4, 0.25f, 1f), (col.points.Length, col.sharedMaterial.friction, col.sharedMaterial.bounciness));
        Assert.Equal((20f, "dynamic"), (Of<Rigidbody2D>(2).mass, Draw_my.all_object[2].tag));
        Assert.True(Of<PolygonCollider2D>(3).isTrigger);
        Assert.Same(Draw_my.all_object[2], Of<TriggerAct>(3).target_obj.Single());
        // The light loads hidden and under Special rather than Objects.
        Assert.Equal((new Color(1, 0, 0, 1), 0.8f, false), (Of<SFLight>(4).color, Of<SFLight>(4).intensity, Draw_my.all_object[4].Visible));
        Assert.Equal("Special", Draw_my.all_object[4].transform.parent.name);
        Assert.Equal("Hello", Draw_my.all_object[5].GetComponentInChildren<TextMesh>().text);
        Assert.Equal(new Vector3(3, 1, 0), GameScene.Player.transform.position);
        Assert.Equal(new Vector3(50, 0, 0), GameObject.Find("Finish").transform.position);
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 1), Camera.main.backgroundColor);
        Assert.Equal(0.8f, cam.GetComponent<LightTime>().light_now);
        var start = cam.GetComponent<Game_start>();
        Assert.False(start.Pogoda.activeSelf);
        // The level name shown is Name with the underscore as a space.
        Assert.Equal(("Test level", "01:15:432"), (start.LevelNameText.text, start.BestText.text));
        string[] rows = start.mission_obj.Select(m => string.Join("|", m.GetComponentsInChildren<Text>(true).Select(t => t.text))).ToArray();
        // Each row joins the texts of one mission. The time mission shows its limit of 30 as
        // 00:30:000; the count mission shows its saved progress out of 3.
        Assert.Equal(new[] { "Fast|00:30:000", "Coins|2 / 3" }, rows);
        Assert.Equal("", Errors());
    }

    static GameObject Part(string name) { return GameScene.Part(name); }
    static Rigidbody2D Body(string name) { return Part(name).GetComponent<Rigidbody2D>(); }

    /// <summary>
    /// The rows trace the tiers: a rear wheel at 0 goes to -250, -400 to -600, -700 to -850 and
    /// -1300 to -1400, while -1700 stays put. The push thus drops from 250 to 200, 150, 100 and 0
    /// as the wheel spins faster.
    /// </summary>
    [Theory]
    [InlineData(0, -250, false)]
    [InlineData(-400, -600, true)]
    [InlineData(-700, -850, false)]
    [InlineData(-1300, -1400, false)]
    [InlineData(-1700, -1700, false)]
    public void UpKeyOrButtonStartsTimeAndSpinsTheRearWheelByItsSpeedTier(float spin, float expected, bool onScreen)
    {
        using var scene = new TestScene();
        GameScene.Play(GameScene.Level());
        // Time stands still after loading until the first up input.
        Assert.Equal(0, Time.timeScale);
        // The fixed step equals the frame time, so each frame runs one physics step.
        Time.fixedDeltaTime = PlayerLoop.frameTime;
        Body("coleso_zad").angularVelocity = spin;
        if (onScreen) UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetButtonDown("up");
        else Input.SetKey("up", true);
        // The first frame starts time and sets GB.pause_start; the second applies the drive
        // checked next.
        PlayerLoop.Frame();
        Assert.Equal((1f, true), (Time.timeScale, GB.pause_start));
        PlayerLoop.Frame();
        Assert.Equal(expected, Body("coleso_zad").angularVelocity);
    }

    [Fact]
    public void BrakeStopsBothWheelsAndHoldsEachAtItsOwnAngle()
    {
        using var scene = new TestScene();
        GameScene.Play(GameScene.Level());
        Time.fixedDeltaTime = PlayerLoop.frameTime;
        // Giving the two wheels different angles shows that each keeps its own angle rather than a
        // shared value.
        Part("coleso_per").transform.eulerAngles = new Vector3(0, 0, 12);
        Part("coleso_zad").transform.eulerAngles = new Vector3(0, 0, 37);
        Body("coleso_per").angularVelocity = Body("coleso_zad").angularVelocity = -500;
        Input.SetKey("down", true);
        PlayerLoop.Frames(3);
        Assert.Equal((0f, 0f), (Body("coleso_per").angularVelocity, Body("coleso_zad").angularVelocity));
        Assert.Equal((12f, 37f), (Mathf.Round(Part("coleso_per").transform.eulerAngles.z), Mathf.Round(Part("coleso_zad").transform.eulerAngles.z)));
    }

    [Fact]
    public void JumpPushesOnlyWhileAWheelIsGrounded_FromJumpFOrATap()
    {
        using var scene = new TestScene();
        GameScene.Play(GameScene.Level());
        Rigidbody2D frame = Body("rama");
        // Before any ground contact, JumpF adds no force and does not start time.
        GameScene.Player.SendMessage("JumpF");
        Assert.Equal((Vector2.zero, 0f), (frame.addedForce, Time.timeScale));
        // A contact with a "drag"-tagged object on layer 0 counts as the rear wheel touching
        // ground.
        GameScene.Touch(Part("coleso_zad").transform, "OnCollisionEnter2D", "p", "drag", 0);
        GameScene.Player.SendMessage("JumpF");
        // One jump adds the rider's jump force of 500 and starts time.
        Assert.Equal((new Vector2(0, 500), 1f, true), (frame.addedForce, Time.timeScale, GB.pause_start));
        // With the rear wheel moving at 10, a tap (press, then release a frame later) adds a
        // second 500, and the gas sound plays at volume 0.5.
        Body("coleso_zad").velocity = new Vector2(10, 0);
        Input.SetMouseButton(0, true);
        PlayerLoop.Frame();
        Input.SetMouseButton(0, false);
        PlayerLoop.Frame();
        Assert.Equal(new Vector2(0, 1000), frame.addedForce);
        Assert.Equal(0.5f, GameScene.Player.GetComponent<hel_contr>().gas_audio.volume);
        // Once the contact ends the wheel is in the air: another JumpF adds nothing, and the gas
        // volume falls to 0.
        GameScene.Touch(Part("coleso_zad").transform, "OnCollisionExit2D", "p", "drag", 0);
        GameScene.Player.SendMessage("JumpF");
        PlayerLoop.Frames(2);
        Assert.Equal((new Vector2(0, 1000), 0f), (frame.addedForce, GameScene.Player.GetComponent<hel_contr>().gas_audio.volume));
        frame.freezeRotation = true;
        // Jumpsbr releases a frozen frame rotation.
        GameScene.Player.SendMessage("Jumpsbr");
        Assert.False(frame.freezeRotation);
        // Holding left in the air adds -20 sideways to the recorded force.
        Input.SetKey("left", true);
        PlayerLoop.Frames(2);
        Assert.Equal(new Vector2(-20, 1000), frame.addedForce);
    }

    [Theory]
    [InlineData("blood_sound", 0, "blood")]
    [InlineData("hit_bmx_sound", 0, "hit")]
    [InlineData("hit_wheel_sound", 0, "wheel")]
    [InlineData("blood_sound", 1, null)]
    public void SoundsPlayOneOfTheirClipsOnlyWhileSoundsAreOn(string message, int off, string clip)
    {
        using var scene = new TestScene();
        GameScene.Play(GameScene.Level());
        // A value of 1 turns sounds off, so nothing is played.
        GB.sound_off = off;
        GameScene.Player.SendMessage(message);
        // oneShots lists the clips played on standart_audio; exactly one is expected, and its name
        // must carry the message's prefix.
        string[] played = GameScene.Player.GetComponent<hel_contr>().standart_audio.oneShots.Select(c => c.name).ToArray();
        Assert.Equal(clip == null ? 0 : 1, played.Length);
        Assert.All(played, n => Assert.StartsWith(clip, n));
    }

    /// <summary>
    /// Each cause is tried both ways: z, except on the level Wunomol; a swipe; a head hit at 20 but
    /// not at 5; CancelConnect, unless time is stopped; and losing both fixed joints of the arms or
    /// legs, but not one.
    /// </summary>
    [Theory]
    [InlineData("z", true)]
    [InlineData("z in Wunomol", false)]
    [InlineData("swipe", true)]
    [InlineData("hard hit", true)]
    [InlineData("soft hit", false)]
    [InlineData("CancelConnect", true)]
    [InlineData("CancelConnect paused", false)]
    [InlineData("arm joints lost", true)]
    [InlineData("one arm joint lost", false)]
    [InlineData("leg joints lost", true)]
    public void FallBreaksTheRiderApartOnce(string cause, bool falls)
    {
        using var scene = new TestScene();
        GameScene.Play(GameScene.Level());
        var j = GameScene.Player.GetComponent<join>();
        // Time runs in every case but the paused one, where CancelConnect must not bring a fall.
        if (!cause.Contains("paused")) Time.timeScale = 1;
        if (cause.Contains("Wunomol")) GB.LevelName = "Wunomol";
        if (cause.StartsWith("z")) Input.SetKey("z", true);
        if (cause == "swipe")
        {
            // The swipe drags 200 pixels to the right over two frames.
            Input.mousePosition = new Vector3(100, 100, 0);
            Input.SetMouseButton(0, true);
            PlayerLoop.Frame();
            Input.mousePosition = new Vector3(300, 100, 0);
            PlayerLoop.Frame();
            Input.SetMouseButton(0, false);
        }
        // The hit is sent with the Objects object and one empty contact; only the relative speed
        // differs between hard and soft.
        if (cause.EndsWith("hit"))
            Part("head").SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = GameObject.Find("Objects"),
                relativeVelocity = new Vector2(cause == "hard hit" ? 20 : 5, 0), contacts = new ContactPoint2D[1] });
        if (cause.StartsWith("CancelConnect")) Camera.main.SendMessage("CancelConnect");
        // For a single lost joint only fj[0] goes; "joints lost" also removes the second joint of
        // the same pair.
        if (cause.Contains("lost")) Object.Destroy(j.fj[cause.StartsWith("leg") ? 2 : 0]);
        if (cause.Contains("joints lost")) Object.Destroy(j.fj[cause.StartsWith("leg") ? 3 : 1]);
        PlayerLoop.Frames(3);
        Assert.Equal(falls, join.upal);
        // A fall moves centr under tors_a, turns the frame hinge off and shows HelControlAdd.
        Assert.Equal(falls, j.centr.transform.parent == j.tors_a.transform);
        Assert.Equal(!falls, Part("rama").GetComponent<HingeJoint2D>().enabled);
        Assert.Equal(falls, Part("HelControlAdd").activeSelf);
        if (falls)
        {
            // After a fall, no fixed joint, no dot and no frame connection remain. centr is then
            // moved back and must stay there a frame later, which shows the fall runs only once.
            Assert.True(j.fj.All(f => !f) && !j.dot && !j.rama.GetComponent<HingeJoint2D>().connectedBody);
            j.centr.transform.parent = GameScene.Player.transform;
            PlayerLoop.Frame();
            Assert.Same(GameScene.Player.transform, j.centr.transform.parent);
        }
        Assert.Equal("", Errors());
    }

    [Theory]
    [InlineData(2000, true)]
    [InlineData(-2000, true)]
    [InlineData(500, false)]
    public void CuttingCutsALimbWhoseJointForcePassesItsLimit(float force, bool cut)
    {
        using var scene = new TestScene();
        GameScene.Play(GameScene.Level());
        var c = GameScene.Player.GetComponent<cutting>();
        HingeJoint2D arm = Part("p_r_arm_b").GetComponent<HingeJoint2D>();
        var skin = Part("r_arm_b").GetComponent<SkinnedMeshRenderer>();
        // A single bone weight lets the test see a cut change boneIndex0 from 0 to 1.
        skin.sharedMesh.boneWeights = new[] { new BoneWeight() };
        // 2000 and -2000 both pass the limit of 1000 set in GameScene.Rider, while 500 does not.
        arm.reactionForce = new Vector2(force, 0);
        PlayerLoop.Frame();
        // A cut disables the arm's hinge and fj[0], moves Bone[2] to the rider root and shows the
        // blood child of p_r_arm_a.
        Assert.Equal((!cut, !cut), (arm.enabled, c.FixedJoint[0].enabled));
        Assert.Equal(cut ? 1 : 0, skin.sharedMesh.boneWeights[0].boneIndex0);
        Assert.Equal(cut ? "Player" : "bones", c.Bone[2].transform.parent.name);
        Assert.Equal(cut, Part("p_r_arm_a").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("", Errors());
    }

    [Fact]
    public void DeadShowMarksDeathAndTheKeysNoLongerRide()
    {
        using var scene = new TestScene();
        GameObject cam = GameScene.Play(GameScene.Level());
        // After DeadShow, the up key starts neither time nor GB.pause_start.
        cam.SendMessage("DeadShow");
        Assert.True(GB.dead && cam.GetComponent<GameUI>().Dead.activeSelf);
        Input.SetKey("up", true);
        PlayerLoop.Frames(2);
        Assert.Equal((0f, false), (Time.timeScale, GB.pause_start));
    }

    // A level whose shape 3 (at 20, 0) switches shape 2 (at 10, 0), or itself when o2 is 0.
    static GameObject PlaySwitch(switch_prop sw, SaveClass level = null)
    {
        // Shapes 2 and 3 are appended after the ground and any shapes the caller added. o1 is
        // always 3, so every switch here fires when shape 3's TriggerAct is touched.
        level = level ?? GameScene.Level();
        level.obj.Add(GameScene.Shape("b", 2, 10, 0, 2, 2));
        level.obj.Add(GameScene.Shape("p", 3, 20, 0, 2, 2));
        sw.o1 = 3;
        level.sw.Add(sw);
        return GameScene.Play(level);
    }

    [Theory]
    [InlineData("hide")]
    [InlineData("show")]
    [InlineData("mass")]
    [InlineData("move")]
    [InlineData("spin")]
    [InlineData("stop")]
    public void PlayerEnteringASwitchActsOnItsTarget(string action)
    {
        using var scene = new TestScene();
        // Each action sets one objects_trigger field away from its default: d 2 hides, d 1 shows,
        // m gives mass, x moves and r spins. "stop" leaves them all at 0.
        PlaySwitch(new switch_prop { o2 = 2, o = { new objects_trigger { d = action == "hide" ? 2 : action == "show" ? 1 : 0,
            m = action == "mass" ? 5 : 0, x = action == "move" ? 3 : 0, r = action == "spin" ? 2 : 0 } } });
        RageSpline target = Draw_my.all_object[2];
        // Before firing, only a target that the switch will show starts hidden.
        Assert.Equal(action != "show", target.Visible);
        // Giving the body a speed and a drag lets the test see stop zero the speed and set
        // angularDrag to 0.05.
        if (action == "stop") { var moved = target.gameObject.AddComponent<Rigidbody2D>(); moved.velocity = new Vector2(3, 0); moved.angularDrag = 0.06f; }
        GameScene.Touch(Of<TriggerAct>(3), "OnTriggerEnter2D");
        var body = target.GetComponent<Rigidbody2D>();
        if (action == "hide" || action == "show")
            Assert.Equal((action == "show", action == "show"), (target.Visible, target.GetComponent<PolygonCollider2D>().enabled));
        if (action == "mass") Assert.Equal((5f, "dynamic"), (body.mass, target.tag));
        // Moving gives the target a velocity of (3, 0) as a kinematic body.
        if (action == "move") Assert.Equal((new Vector2(3, 0), true), (body.velocity, body.isKinematic));
        if (action == "stop") Assert.Equal((Vector2.zero, 0.05f), (body.velocity, body.angularDrag));
        if (action == "spin")
        {
            HingeJoint2D hinge = target.GetComponent<HingeJoint2D>();
            // r = 2 gives a motor speed of 200 on a hinge whose static connected body sits under
            // the target.
            Assert.Equal((200f, true, RigidbodyType2D.Static), (hinge.motor.motorSpeed, hinge.useMotor, hinge.connectedBody.bodyType));
            Assert.Same(target.transform, hinge.connectedBody.transform.parent);
        }
        Assert.Equal("", Errors());
    }

    [Fact]
    public void ShowLetsATargetHiddenWithItsBodyFallAgain()
    {
        using var scene = new TestScene();
        SaveClass level = GameScene.Level();
        level.obj.Add(GameScene.Shape("b", 6, 14, 0, 2, 2));
        // ^1 is the box just added. With m = 5 it has a body, which stays kinematic while the box
        // is hidden and turns dynamic once the switch shows it.
        level.obj[^1].m = 5;
        PlaySwitch(new switch_prop { o2 = 6, o = { new objects_trigger { d = 1 } } }, level);
        RageSpline box = Draw_my.all_object[6];
        Assert.Equal((false, true), (box.Visible, box.GetComponent<Rigidbody2D>().isKinematic));
        GameScene.Touch(Of<TriggerAct>(3), "OnTriggerEnter2D");
        Assert.Equal((true, false), (box.Visible, box.GetComponent<Rigidbody2D>().isKinematic));
    }

    /// <summary>
    /// The rows map the filter a to what fires it: 0 takes player and vehicle but not drag; 1 takes
    /// drag but not player; 2 takes dynamic and vehicle but not Untagged. d = 2 hides shape 2, so a
    /// fired switch leaves it invisible.
    /// </summary>
    [Theory]
    [InlineData(0, "player", 8, true)]
    [InlineData(0, "vehicle", 9, true)]
    [InlineData(0, "drag", 0, false)]
    [InlineData(1, "drag", 0, true)]
    [InlineData(1, "player", 8, false)]
    [InlineData(2, "dynamic", 0, true)]
    [InlineData(2, "vehicle", 9, true)]
    [InlineData(2, "Untagged", 0, false)]
    public void TheSwitchFilterPicksWhatMayFireIt(int act, string tag, int layer, bool fires)
    {
        using var scene = new TestScene();
        PlaySwitch(new switch_prop { o2 = 2, a = act, o = { new objects_trigger { d = 2 } } });
        GameScene.Touch(Of<TriggerAct>(3), "OnTriggerEnter2D", "x", tag, layer);
        Assert.Equal(!fires, Draw_my.all_object[2].Visible);
    }

    [Fact]
    public void ASwitchSendsMissionCheckpointWeatherAndCameraOnceUntilContactEnds()
    {
        using var scene = new TestScene();
        SaveClass level = GameScene.Level();
        level.m.Add(new mission { m = 1, n = 3, t = "Coins" });
        // One switch carries every kind of trigger; only the weather and camera entries get
        // values, and the rest keep their defaults.
        GameObject cam = PlaySwitch(new switch_prop { o = { new objects_trigger() }, mi = { new mission_trigger() }, ch = { new checkpoint_trigger() },
            w = { new weather_trigger { t = 500, s = 10, r = 1, l = 1, i = 50 } }, m = { new camera_trigger { v = new Vector3(5, 2, -10), g = 5 } } }, level);
        TriggerAct sw = Of<TriggerAct>(3);
        Text count = cam.GetComponent<Game_start>().mission_obj[0].GetComponentsInChildren<Text>()[1];
        GameScene.Touch(sw, "OnTriggerEnter2D");
        // The mission goes to 1 / 3, and the checkpoint is the switch's own position, (20, 0, 0).
        Assert.Equal(("1 / 3", new Vector3(20, 0, 0)), (count.text, GB.savCheckpoint));
        // Weather t = 500 gives time_day 0.5 with light 0.54, and s = 10 becomes GB.speed_time.
        Assert.Equal((0.5f, 0.54f, 10), (cam.GetComponent<LightTime>().time_day, cam.GetComponent<LightTime>().light_now, GB.speed_time));
        var weather = GameObject.Find("Weather").GetComponent<WeatherEffect>();
        // r and l turn rain and lightning on, and i = 50 gives an intensity of 0.5.
        Assert.Equal((true, true, 0.5f), (weather.rain, weather.lightning, weather.intensity));
        // The camera jumps to v, following stops, GB.Gaz takes g = 5 and time starts, while the
        // menu button is hidden.
        Assert.Equal((new Vector3(5, 2, -10), true, 5, 1f), (cam.transform.position, GB.CameraFollowOff, GB.Gaz, Time.timeScale));
        Assert.False(cam.GetComponent<GameUI>().ButtonMenu.activeSelf);
        PlayerLoop.Frames(2);
        // Gaz keeps the rear wheel turning forward and the day clock advancing without any key
        // held.
        Assert.True(Body("coleso_zad").angularVelocity < 0 && cam.GetComponent<LightTime>().time_day > 0.5f);
        cam.transform.position = Vector3.zero;
        // Staying in the trigger does not fire it again, so the moved camera stays at zero.
        GameScene.Touch(sw, "OnTriggerStay2D");
        Assert.Equal(Vector3.zero, cam.transform.position);
        GameScene.Touch(sw, "OnTriggerExit2D");
        // After the contact ends, a new entry moves the camera again but does not count the
        // mission a second time.
        GameScene.Touch(sw, "OnTriggerEnter2D");
        Assert.Equal((new Vector3(5, 2, -10), "1 / 3"), (cam.transform.position, count.text));
    }

    /// <summary>
    /// Formats seconds like the game's clock: 75.4321 gives 1 minute, 15 seconds and 432
    /// milliseconds, "01:15:432".
    /// </summary>
    static string Clock(float t) { return string.Format("{0:00}:{1:00}:{2:000}", Mathf.FloorToInt(t / 60), Mathf.FloorToInt(t % 60), Mathf.FloorToInt(t * 1000 % 1000)); }

    /// <summary>
    /// Only PlayGame and PlayChallenge store the time, and each mode shows its own finish menu.
    /// </summary>
    [Theory]
    [InlineData("PlayGame", "FinishMenuPlayGame", true)]
    [InlineData("PlayChallenge", "FinishMenuPlayGame", true)]
    [InlineData("community", "FinishMenuCommunity", false)]
    [InlineData("GameEditor", "FinishMenu", false)]
    public void FinishShowsTheMenuOfTheModeAndStoresTheTime(string mode, string menu, bool stored)
    {
        using var scene = new TestScene();
        // A known product name and a cleared call list make the ad calls checkable.
        Application.productName = TestScene.ProductName();
        AppodealAds.Unity.Api.Appodeal.calls.Clear();
        // The list puts another level after Name, so Next stays shown.
        SelectLevel.LevelName = new List<string> { GameScene.Name, "Next" };
        GameObject cam = GameScene.Play(GameScene.Level(), mode);
        Input.SetKey("up", true);
        // Thirty frames of gas run the clock before the finish is touched.
        PlayerLoop.Frames(30);
        GameScene.Touch(GameObject.Find("Finish").transform, "OnTriggerEnter2D");
        PlayerLoop.Frames(5);
        var ui = cam.GetComponent<GameUI>();
        Assert.True(((GameObject)typeof(GameUI).GetField(menu).GetValue(ui)).activeSelf);
        Assert.True(FinishCollision.fin && ui.MenuFon.activeSelf && !ui.ControlButtons.activeSelf && ui.FinishButtonsPlayGame[1].gameObject.activeSelf);
        Assert.Equal(ui.Times.text, ui.TimesEnd.text);
        // In the modes that do not store the time, the best file holds 0, which the clock shows as
        // 00:00:000.
        Assert.Equal(stored ? ui.TimesEnd.text : "00:00:000", Clock(GameScene.Unpack<SaveBestClass>(GameScene.Best).b));
        // Every mode except GameEditor calls show:8.
        Assert.Equal(mode != "GameEditor", AppodealAds.Unity.Api.Appodeal.calls.Contains("show:8"));
    }

    /// <summary>
    /// An old best of 0 counts as none, so 5 is stored; 5 beats 10; 20 does not, so 10 stays. The
    /// time mission's limit is 5, so a time of 5 completes it and 20 does not.
    /// </summary>
    [Theory]
    [InlineData(0f, 5f, 5f, true)]
    [InlineData(10f, 5f, 5f, true)]
    [InlineData(10f, 20f, 10f, false)]
    public void AFasterTimeReplacesTheBestAndTimeMissionsAtOrUnderTheirValueAreDone(float old, float time, float stored, bool done)
    {
        using var scene = new TestScene();
        Directory.CreateDirectory(Path.GetDirectoryName(GameScene.Best));
        File.WriteAllBytes(GameScene.Best, GameScene.Pack(new SaveBestClass { b = old, lev_progress = { new lev_p { m = 1, n = 2 } } }));
        SaveClass level = GameScene.Level();
        level.m.Add(new mission { m = 0, v = 5, t = "Fast" });
        level.m.Add(new mission { m = 1, n = 3, t = "Coins" });
        GameObject cam = GameScene.Play(level, "PlayGame");
        cam.SendMessage("MissionCompleteTime", time);
        var best = GameScene.Unpack<SaveBestClass>(GameScene.Best);
        // The count mission's saved progress (m = 1, n = 2) survives the save, and a completed
        // time mission is saved as m = 0, n = 1.
        Assert.Equal((stored, done, true), (best.b, best.lev_progress.Any(p => p.m == 0 && p.n == 1), best.lev_progress.Any(p => p.m == 1 && p.n == 2)));
        // The second Image in the mission row is the mark for a completed mission.
        Assert.Equal(done, cam.GetComponent<Game_start>().mission_obj[0].GetComponentsInChildren<Image>(true)[1].enabled);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NextIsHiddenOnTheLastLevelElseItLoadsTheNextOne(bool last)
    {
        using var scene = new TestScene();
        // When last is true, Name is the final entry of SelectLevel.LevelName; otherwise "Loraga"
        // follows it.
        SelectLevel.LevelName = last ? new List<string> { "First", GameScene.Name } : new List<string> { GameScene.Name, "Loraga" };
        GameObject cam = GameScene.Play(GameScene.Level(), "PlayGame");
        Button next = cam.GetComponent<GameUI>().FinishButtonsPlayGame[1], exit = cam.GetComponent<GameUI>().FinishButtonsPlayGame[2];
        // Next is moved away from Exit, so the check can see Exit take Next's place on the last
        // level.
        next.transform.position = new Vector3(0, 50, 0);
        cam.SendMessage("Finish_level");
        Assert.Equal((!last, last), (next.gameObject.activeSelf, exit.transform.position == next.transform.position));
        if (last) return;
        // Next loads the following level, and Play's handler rebuilds the game scene for it. Its
        // name then shows, and the second GameMusic source plays "MusicLevel".
        next.onClick.Invoke();
        PlayerLoop.Frames(2);
        Assert.Equal(("Loraga", "Loraga"), (GB.LevelName, Camera.main.GetComponent<Game_start>().LevelNameText.text));
        AudioSource music = GameObject.Find("GameMusic").GetComponents<AudioSource>()[1];
        Assert.Equal(("MusicLevel", true), (music.clip?.name, music.isPlaying));
        Assert.Equal("", Errors());
    }

    [Theory]
    [InlineData("finish")]
    [InlineData("space")]
    public void WunomolEndsWithTheLogoOrASkipAndReturnsToTheMenu(string how)
    {
        using var scene = new TestScene();
        GameObject cam = GameScene.Play(GameScene.Level(), "PlayGame");
        // The name is set after Play, yet the fade, the return to the menu and a best of 1 under
        // this name all follow from it.
        GB.LevelName = "Wunomol";
        Animator anim = cam.GetComponent<GameUI>().MainAnim;
        Input.SetKey(how == "space" ? "space" : "up", true);
        PlayerLoop.Frame();
        if (how == "finish") GameScene.Touch(GameObject.Find("Finish").transform, "OnTriggerEnter2D");
        // Both the finish and space play "backfade" first; only the finish then plays "logo"
        // before the menu loads.
        Assert.Equal("backfade", anim.lastPlayed);
        Assert.True(TestScene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "menu"));
        Assert.Equal((how == "finish" ? "logo" : "backfade", "BackPlayGame", null), (anim.lastPlayed, GB.Perehod, GB.LevelName));
        // Either way, a best of 1 is saved under Wunomol.
        Assert.Equal(1f, GameScene.Unpack<SaveBestClass>(Application.persistentDataPath + "/best/Wunomol").b);
        Assert.Equal("", Errors());
    }

    [Fact]
    public void CountMissionAdvancesToItsCapWithItsPanelAndIsSaved()
    {
        using var scene = new TestScene();
        SaveClass level = GameScene.Level();
        level.m.Add(new mission { m = 1, n = 2, t = "Coins" });
        GameObject cam = GameScene.Play(level, "PlayGame");
        var start = cam.GetComponent<Game_start>();
        // Time must run for the panel's timer to close it.
        Time.timeScale = 1;
        // Three completions against a cap of 2 show min(i, 2): 1 / 2, 2 / 2, 2 / 2. The panel
        // opens only for the first two and 200 frames close it. Progress m = 0, n = 2 is saved
        // once the cap is reached.
        for (int i = 1; i <= 3; i++)
        {
            cam.SendMessage("MissionComplete", 0);
            int n = System.Math.Min(i, 2);
            Assert.Equal(n + " / 2", start.mission_obj[0].GetComponentsInChildren<Text>()[1].text);
            Assert.Equal((i < 3, "Coins  " + n + " / 2"), (start.MenuMissionComplete.activeSelf, start.MenuMissionCompleteText.text));
            PlayerLoop.Frames(200);
            Assert.False(start.MenuMissionComplete.activeSelf);
            Assert.Equal(n == 2, GameScene.Unpack<SaveBestClass>(GameScene.Best).lev_progress.Any(p => p.m == 0 && p.n == 2));
        }
    }

    [Fact]
    public void RestartFastStartsAtTheCheckpointWithTheClockKept_RestartAtTheStart()
    {
        using var scene = new TestScene();
        GameObject cam = GameScene.Play(GameScene.Level());
        Input.SetKey("up", true);
        PlayerLoop.Frames(30);
        Input.SetKey("up", false);
        // A checkpoint at (7, 1, 0) after thirty frames of riding; RestartFast puts the rider
        // there and keeps the clock text.
        cam.SendMessage("CheckpointComplete", new Vector3(7, 1, 0));
        string clock = cam.GetComponent<GameUI>().Times.text;
        cam.SendMessage("RestartFast");
        PlayerLoop.Frames(2);
        Assert.Equal((new Vector3(7, 1, 0), clock), (GameScene.Player.transform.position, Camera.main.GetComponent<GameUI>().Times.text));
        // The ground still exists under Objects after the fast restart.
        Assert.True(Draw_my.all_object[1] && Draw_my.all_object[1].transform.parent.gameObject == GameObject.Find("Objects"));
        // Restart returns the rider to the start at (0, 0, 0) and resets the clock to 00:00:000.
        GameScene.Button("Restart").onClick.Invoke();
        PlayerLoop.Frames(2);
        Assert.Equal((Vector3.zero, "00:00:000"), (GameScene.Player.transform.position, Camera.main.GetComponent<GameUI>().Times.text));
        Assert.Equal("", Errors());
    }

    /// <summary>
    /// The pause menu depends on the mode and on whether GB.LevUser matches GB.Login. Only a
    /// community level by the logged-in user gets PauseCommunityMenuLogin; the editor gets
    /// PauseMenu and the rest get PauseCommunityMenu.
    /// </summary>
    [Theory]
    [InlineData("PlayGame", "other", "PauseCommunityMenu")]
    [InlineData("PlayChallenge", "me", "PauseCommunityMenu")]
    [InlineData("GameEditor", "me", "PauseMenu")]
    [InlineData("community", "other", "PauseCommunityMenu")]
    [InlineData("community", "me", "PauseCommunityMenuLogin")]
    public void PauseOpensTheMenuOfTheModeAndResumeGoesOn(string mode, string author, string menu)
    {
        using var scene = new TestScene();
        GB.Login = "me";
        GB.LevUser = author;
        GameObject cam = GameScene.Play(GameScene.Level(), mode);
        // One frame of up starts time, so pausing has something to stop.
        Input.SetKey("up", true);
        PlayerLoop.Frame();
        Input.SetKey("up", false);
        GameScene.Button("Pause").onClick.Invoke();
        var shown = (GameObject)typeof(GameUI).GetField(menu).GetValue(cam.GetComponent<GameUI>());
        // Pausing shows the menu, turns the blur on, stops time and sets GameUI.MenuOpen; Resume
        // undoes all four.
        Assert.Equal((true, true, 0f, true), (shown.activeSelf, cam.GetComponent<RapidBlurEffect>().enabled, Time.timeScale, GameUI.MenuOpen));
        shown.GetComponentsInChildren<Button>().First(b => b.name.StartsWith("Resume")).onClick.Invoke();
        Assert.Equal((false, false, 1f, false), (shown.activeSelf, cam.GetComponent<RapidBlurEffect>().enabled, Time.timeScale, GameUI.MenuOpen));
    }

    /// <summary>
    /// Each exit button leaves its mode with its own GB.Perehod. Edit from GameEditor goes to the
    /// editor and keeps Objects.
    /// </summary>
    [Theory]
    [InlineData("PlayGame", "Exit", "BackPlayGame", "menu")]
    [InlineData("PlayChallenge", "ExitPG", "BackPlayChallenge", "menu")]
    [InlineData("GameEditor", "ExitEditor", "BackGameEditor", "menu")]
    [InlineData("community", "ExitComm", "Backcommunity", "menu")]
    [InlineData("GameEditor", "Edit", "GameEditor", "editor")]
    public void ExitsSaveTheZoomShowTheAdAndLeaveByTheirMode(string mode, string button, string back, string to)
    {
        using var scene = new TestScene();
        Application.productName = TestScene.ProductName();
        AppodealAds.Unity.Api.Appodeal.calls.Clear();
        // With ads_timer 1 and a cleared call list, every exit must record exactly hide:4, then
        // show:131.
        GBgame.ads_timer = 1;
        GameObject cam = GameScene.Play(GameScene.Level(), mode);
        // The camera's local z is the zoom; -35 must be written to settings.camera on the way out.
        cam.transform.localPosition = new Vector3(0, 0, -35);
        GameScene.Button(button).onClick.Invoke();
        Assert.True(TestScene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == to));
        PlayerLoop.Frame();
        Assert.Equal(back, GB.Perehod);
        var settings = new SettingsClass();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Application.persistentDataPath + "/settings"), settings);
        Assert.Equal(-35f, settings.camera);
        Assert.Equal(new[] { "hide:4", "show:131" }, AppodealAds.Unity.Api.Appodeal.calls);
        Assert.Equal(to == "editor", (bool)GameObject.Find("Objects"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CameraFollowsTheRiderWithinItsLimitsUntilFollowIsOff(bool invert)
    {
        using var scene = new TestScene();
        GameScene.Play(GameScene.Level());
        Time.timeScale = 1;
        var follow = GameObject.Find("SmoothFollow").GetComponent<SmoothFollow17>();
        // invertX puts the rig on the other side of FollowCam, compared with the case without it,
        // once the rider moves to x 4.
        follow.invertX = invert;
        Transform rig = follow.TargetCam, player = GameScene.Player.transform;
        player.position = new Vector3(4, 0, 0);
        PlayerLoop.Frame();
        Assert.Equal(invert, rig.position.x > follow.FollowCam.position.x);
        // One frame after the rider jumps to (30, -10), the rig lies at the MaxDistance limits
        // from it: 30 - 5 = 25 and -10 + 3 = -7.
        player.position = new Vector3(30, -10, 0);
        PlayerLoop.Frame();
        Assert.Equal(25, rig.position.x, 3);
        Assert.Equal(-7, rig.position.y, 3);
        // 600 frames let the rig close the gap to x 30; with following turned off it then stays
        // there.
        PlayerLoop.Frames(600);
        Assert.Equal(30, rig.position.x, 1);
        GB.CameraFollowOff = true;
        player.position = new Vector3(60, 0, 0);
        PlayerLoop.Frames(60);
        Assert.Equal(30, rig.position.x, 1);
    }

    [Theory]
    [InlineData("me", "Backcommunity")]
    [InlineData("other", "community")]
    public void TheAuthorRemovesTheLevelFromTheCommunity(string author, string after)
    {
        using var scene = new TestScene();
        using var server = new TestServer();
        // The TestServer's data holds the level and one list entry whose user is the given author.
        File.WriteAllBytes(Path.Combine(server.Data, "levels", GameScene.Name), GameScene.Pack(GameScene.Level()));
        File.WriteAllText(Path.Combine(server.Data, "levels.json"), "[{\"name\":\"" + GameScene.Name + "\",\"user\":\"" + author + "\",\"date\":1}]");
        // Both are "me", so the pause menu is the one that offers DeleteCommLog.
        GB.Login = GB.LevUser = "me";
        GameObject cam = GameScene.Play(GameScene.Level());
        GameScene.Button("Pause").onClick.Invoke();
        GameScene.Button("DeleteCommLog").onClick.Invoke();
        Assert.Equal("Are you sure want to remove level from community?", cam.GetComponent<Popup>().PopupText.text);
        // Right confirms the removal question.
        GameScene.Button("Right").onClick.Invoke();
        // Waits until the game leaves for the community list or a popup answers.
        Assert.True(TestScene.RunUntil(() => GB.Perehod == "Backcommunity" || cam.GetComponent<Popup>().PopupWindow.activeSelf));
        // A removal by the author deletes the server file and sets "Backcommunity", after which
        // the menu loads. For anyone else the file stays and GB.Perehod remains "community".
        Assert.Equal((after, author != "me"), (GB.Perehod, File.Exists(Path.Combine(server.Data, "levels", GameScene.Name))));
        if (author == "me") Assert.True(TestScene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "menu"));
    }
}
