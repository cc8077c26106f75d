// The level editor's level files: save and load, photo and test play, rename and duplicate,
// delete, upload to the server stand-in, help and exit.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test opens the Level() below in the editor through EditorScene, drives it by button names
/// or messages, and checks the files under EditorScene.Levels. Each test holds its TestScene in a
/// using declaration, so Dispose runs at the end of the test even when an assertion throws.
/// </summary>
public class FilesTests
{
    // A level with each kind of object: four shapes (two grouped), a light, a text, a switch linking two
    // shapes with its trigger data, and a mission.
    static SaveClass Level()
    {
        // GameScene.Level gives the ground with id 1 and the loop adds ids 2, 3 and 4, so the ids
        // 5, 6 and 8 used below for the light, text and switch clash with no shape.
        SaveClass level = GameScene.Level();
        level.obj[0].l = 0;
        // Worked case: ("c", 3) gives a 4 x 2 box at (30, 2) with l = 2 and gr = 7. Only the "l"
        // shape, id 4, gets gr 0 and w 0.5, which is why the first test expects group 7 to hold
        // exactly ids 2 and 3.
        foreach (var (t, n) in new[] { ("b", 2), ("c", 3), ("l", 4) })
        {
            objects_prop o = GameScene.Shape(t, n, n * 10, 2, 4, 2);
            o.l = n - 1; o.m = 5; o.f = 3; o.b = 2; o.i = 1; o.z = 1; o.gr = t == "l" ? 0 : 7; o.w = t == "l" ? 0.5f : 0;
            level.obj.Add(o);
        }
        level.lig.Add(new lights_prop { p = new Vector3(5, 6, 0), c = new Vector4(1, 1, 0, 1), w = 8, h = 9, t = 1, i = 0.5f, n = 5 });
        level.tex.Add(new text_prop { p = new Vector3(-3, 4, 0), c = new Vector4(1, 0, 0, 1), t = "hi 1.2.3", l = 4, n = 6, s = 40, a = 1 });
        // o1 = 2 and o2 = 3 point at the two grouped shapes; after loading, the first test expects
        // shape 2 to list this switch, id 8, in its SwSpine.
        var sw = new switch_prop { p = new Vector3(7, 1, 0), c = new Vector4(0, 1, 0, 1), o1 = 2, o2 = 3, n = 8, a = 1 };
        sw.o.Add(new objects_trigger { m = 1, r = 90, x = 3, h = 1 });
        sw.m.Add(new camera_trigger { v = new Vector3(1, 2, -30), f = 1, h = 1 });
        level.sw.Add(sw);
        level.m.Add(new mission { m = 1, v = 30, n = 2, t = "go" });
        // The top-level settings get values other than the ones GameScene.Level leaves, so the
        // save round trip covers them too.
        level.grid = 2; level.light = "0.7"; level.col = new Vector4(0.5f, 0.5f, 0.5f, 1); level.cam_pos = new Vector3(3, 4, -10); level.cam_scal = 1;
        return level;
    }

    [Fact]
    public void SaveWritesBackWhatLoadRestored()
    {
        using var scene = new TestScene();
        SaveClass level = Level();
        GameObject cam = EditorScene.Open(level);
        Assert.Equal(new[] { 2, 3 }, Draw_my.all_group[7].g);
        Assert.Contains(Draw_my.all_object[8], Draw_my.all_object[2].SwSpine);
        cam.SendMessage("Save");
        // Both sides go through JsonUtility.ToJson, so any field Save drops, reorders in a list or
        // writes with another value shows up as a string mismatch. "test" is the file name
        // EditorScene.Open gives a level when no name is passed.
        Assert.Equal(JsonUtility.ToJson(level), JsonUtility.ToJson(GameScene.Unpack<SaveClass>(EditorScene.Levels + "test")));
    }

    [Fact]
    public void PlayWithAPictureTestsTheLevelAndEditComesBackWithTheSameObjects()
    {
        using var scene = new TestScene();
        GameObject cam = EditorScene.Open(Level());
        GameObject objects = GameObject.Find("Objects");
        RageSpline[] shapes = objects.GetComponentsInChildren<RageSpline>(true);
        // The player is moved before Play, and the saved file must then hold (4, 5), so Play
        // writes the level with the player's current position rather than the one it was opened
        // with.
        cam.GetComponent<Draw_my>().PlayerObj.transform.position = new Vector3(4, 5, 0);
        EditorScene.Choose(cam, "Button_play");
        Assert.Equal(("game", "GameEditor"), (SceneManager.GetActiveScene().name, GB.Perehod));
        // The shapes gathered before Play must still be registered, and Objects must be the same
        // instance, so the game scene reuses the editor's objects. GameScene.Build keeps an
        // existing Objects only when GBgame.load_level is set.
        Assert.All(shapes, s => Assert.Contains(s, Draw_my.all_object.Values));
        Assert.Equal(new Vector2(4, 5), GameScene.Unpack<SaveClass>(EditorScene.Levels + "test").player);
        Assert.NotNull(Camera.main.GetComponent<Game_start>());
        Assert.Same(objects, GameObject.Find("Objects"));
        // A few frames let the game scene start before Pause; the Edit button in the pause menu
        // then leads back to the editor.
        PlayerLoop.Frames(3);
        Camera.main.SendMessage("Pause");
        GameObject.Find("Edit").GetComponent<Button>().onClick.Invoke();
        PlayerLoop.Frames(3);
        Assert.Equal("editor", SceneManager.GetActiveScene().name);
        // Back in the editor, the same Objects and the same RageSpline components return, and only
        // one Draw_my exists, so returning does not build a second editor.
        Assert.Same(objects, Camera.main.GetComponent<Draw_my>().Objects);
        Assert.Equal(shapes, objects.GetComponentsInChildren<RageSpline>(true));
        Assert.Single(GameObject.FindObjectsOfType<Draw_my>());
    }

    [Fact]
    public void PlayWithoutAPictureOpensThePhotoMenuWhoseShotIs320x180()
    {
        using var scene = new TestScene();
        // With picture: false, "my_test" is opened with no picture file, so Play shows the photo
        // menu and stays in the editor instead of starting the level.
        GameObject cam = EditorScene.Open(Level(), "my_test", picture: false);
        var draw = cam.GetComponent<Draw_my>();
        EditorScene.Choose(cam, "Button_play");
        Assert.Equal((true, false, "editor"), (draw.MenuPhoto.activeSelf, draw.Special.activeSelf, SceneManager.GetActiveScene().name));
        EditorScene.Choose(cam, "Button_makephoto");
        // The 2 x 2 size is only a start: LoadImage replaces it with the jpg's own size, so the
        // 320 x 180 checked next comes from the written file.
        var shot = new Texture2D(2, 2);
        Assert.True(shot.LoadImage(File.ReadAllBytes(EditorScene.Levels + "my_test.jpg")));
        // The name shown is the file name with the underscore read as a space: "my_test" reads "my
        // test".
        Assert.Equal((320, 180, "my test"), (shot.width, shot.height, draw.ImageText.text));
        EditorScene.Choose(cam, "Button_BackPhoto");
        Assert.Equal((false, true), (draw.MenuPhoto.activeSelf, draw.Special.activeSelf));
    }

    // Renames or duplicates the open level "test" to the name typed on the keyboard.
    static void Retype(GameObject cam, string button, string name)
    {
        // The button opens the keyboard; its active field gets the new name and OkText confirms
        // it. The typed space is saved as an underscore, so "other level" ends up in the file
        // other_level.
        EditorScene.Choose(cam, button);
        cam.GetComponent<Keyboard17>().active_field.text = name;
        cam.SendMessage("OkText");
    }

    /// <summary>
    /// Each button runs once onto a free name and once onto a name that already holds a level. The
    /// second case must bring up the overwrite question first.
    /// </summary>
    [Theory]
    [InlineData("Button_rename", false)]
    [InlineData("Button_rename", true)]
    [InlineData("Button_duplicate", false)]
    [InlineData("Button_duplicate", true)]
    public void RenameMovesAndDuplicateCopiesTheLevelAndPictureAskingBeforeOverwriting(string button, bool exists)
    {
        using var scene = new TestScene();
        // A bare level is written under other_level, the file name the typed "other level" maps
        // to.
        if (exists) EditorScene.Write(GameScene.Level(), "other_level");
        GameObject cam = EditorScene.Open(Level());
        // The bytes are read before the change so the moved or copied file can be compared byte
        // for byte with what the editor wrote.
        byte[] level = File.ReadAllBytes(EditorScene.Levels + "test");
        Retype(cam, button, "other level");
        if (exists)
        {
            Assert.Equal("Are you sure want to overwrite level with the same name?", EditorScene.Popup(cam));
            EditorScene.Answer(cam, "yes");
        }
        Assert.Equal(level, File.ReadAllBytes(EditorScene.Levels + "other_level"));
        Assert.True(File.Exists(EditorScene.Levels + "other_level.jpg"));
        // Duplicate keeps both test and test.jpg. Rename leaves at least one of the two missing,
        // which is what false means here.
        Assert.Equal(button == "Button_duplicate", File.Exists(EditorScene.Levels + "test") && File.Exists(EditorScene.Levels + "test.jpg"));
        // Either way, the editor then works under the new name and the keyboard is closed.
        Assert.Equal(("other_level", false), (GB.LevelName, cam.GetComponent<Draw_my>().KeyboardGroup.activeSelf));
    }

    [Theory]
    [InlineData("Button_rename")]
    [InlineData("Button_duplicate")]
    public void TheSameNameOnlyTellsItWasNotChanged(string button)
    {
        using var scene = new TestScene();
        GameObject cam = EditorScene.Open(Level());
        Retype(cam, button, "test");
        // Typing the unchanged name "test" only brings up this notice.
        Assert.Equal("You have not changed the name of the level", EditorScene.Popup(cam));
        EditorScene.Answer(cam, "okay");
        // Dismissing the notice with "okay" also turns the blur off.
        Assert.False(cam.GetComponent<RapidBlurEffect>().enabled);
        // Sorting makes the check independent of the order GetFiles returns. Exactly the two
        // original files must remain, so no copy was written.
        Assert.Equal(new[] { "test", "test.jpg" }, Directory.GetFiles(EditorScene.Levels).Select(Path.GetFileName).OrderBy(f => f));
    }

    [Theory]
    [InlineData("yes")]
    [InlineData("no")]
    public void DeleteAsksAndYesRemovesTheLevelAndPictureForTheEditorList(string answer)
    {
        using var scene = new TestScene();
        GameObject cam = EditorScene.Open(Level());
        EditorScene.Choose(cam, "Button_delete");
        Assert.Equal("Are you sure want to remove this level?", EditorScene.Popup(cam));
        EditorScene.Answer(cam, answer);
        bool yes = answer == "yes";
        // "yes" must remove both files. "no" must leave at least one, since the || is false only
        // when both are gone.
        Assert.Equal(!yes, File.Exists(EditorScene.Levels + "test") || File.Exists(EditorScene.Levels + "test.jpg"));
        // With "no", the menu scene must not become active before RunUntil gives up, so it returns
        // false.
        Assert.Equal(yes, TestScene.RunUntil(() => SceneManager.GetActiveScene().name == "menu", 60));
        PlayerLoop.Frame();
        // "yes" sets GB.Perehod to "BackGameEditor" and destroys Objects on the way to the menu.
        // "no" leaves GB.Perehod null and the editor open with the blur off.
        Assert.Equal(yes ? "BackGameEditor" : null, GB.Perehod);
        Assert.Equal(yes, GameObject.Find("Objects") == null);
        if (!yes) Assert.False(cam.GetComponent<RapidBlurEffect>().enabled);
    }

    /// <summary>
    /// The cases are: no login stops at a login notice before any upload; "me" uploads; the third
    /// login finds the name already taken; "me" without a picture gets the server error.
    /// </summary>
    [Theory]
    [InlineData(null, "You will not be able to use the online features, please login")]
    [InlineData("me", "Level test uploaded successfully")]
    [InlineData("bob", "Error upload, level test already exists")]
    [InlineData("me", "There was a problem communicating with servers. Try again later", false)]
    public void UploadNeedsALoginAndAFreeName(string login, string popup, bool photo = true)
    {
        using var scene = new TestScene();
        using var server = new TestServer();
        // A level named test is registered under the third login on the TestServer before the
        // editor tries, so that upload must end with "already exists".
        if (login == "bob") new WWW("http://levels.example/api/new_lev.php?&l=test&n=bob&v=0&s=0");
        GB.Login = login;
        GameObject cam = EditorScene.Open(Level(), picture: photo);
        EditorScene.Choose(cam, "Button_upload");
        // Without a login, the notice comes straight after Button_upload, so there is no confirm
        // step.
        if (login != null) EditorScene.Choose(cam, "OkayUpload");
        Assert.True(TestScene.RunUntil(() => EditorScene.Popup(cam) != null, 60));
        Assert.Equal(popup, EditorScene.Popup(cam));
        // The LevelUpload panel stays shown only in the case without a picture.
        Assert.Equal(!photo, cam.GetComponent<Draw_my>().LevelUpload.activeSelf);
        // The list, the level file and the picture are read back from the same TestServer. The
        // list names user "me" only after a successful upload, and the stored bytes then equal the
        // local file, else they are empty. The picture can be fetched only when one was sent.
        string list = new WWW("http://levels.example/dr2/get_lev_data_mob.php?t=levels&c=date&n=DESC&s=0").text;
        Assert.Equal(login == "me", list.Contains("\"user\":\"me\""));
        Assert.Equal(login == "me" ? File.ReadAllBytes(EditorScene.Levels + "test") : new byte[0], new WWW("http://levels.example/dr2/lev/test").bytes);
        Assert.Equal(login == "me" && photo, new WWW("http://levels.example/dr2/lev_im/test.jpg").error == null);
    }

    [Fact]
    public void HelpShowsAndClosesAndExitReturnsToTheEditorList()
    {
        using var scene = new TestScene();
        GameObject cam = EditorScene.Open(Level());
        var draw = cam.GetComponent<Draw_my>();
        EditorScene.Choose(cam, "Button_help");
        // Help shows its mobile menu together with the blur, and closed_help hides both.
        Assert.True(draw.MenuHelpMobile.activeSelf && cam.GetComponent<RapidBlurEffect>().enabled);
        cam.SendMessage("closed_help");
        Assert.False(draw.MenuHelpMobile.activeSelf || cam.GetComponent<RapidBlurEffect>().enabled);
        EditorScene.Choose(cam, "Button_exit");
        Assert.True(TestScene.RunUntil(() => SceneManager.GetActiveScene().name == "menu", 60));
        PlayerLoop.Frame();
        // Exit reaches the menu with GB.Perehod "BackGameEditor" and GB.LevelName cleared; neither
        // Objects nor Special survives.
        Assert.Equal(("BackGameEditor", null), (GB.Perehod, GB.LevelName));
        Assert.Null(GameObject.Find("Objects") ?? GameObject.Find("Special"));
    }
}
