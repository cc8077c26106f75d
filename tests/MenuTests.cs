// Menu scene jobs: navigation, options, popups, the on-screen keyboard and accounts, through the
// menu's UI object as MenuScene builds it, on the player loop (and the server stand-in for accounts).
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test opens a TestScene in a using block, so the scene is disposed when the test ends.
/// Builds the menu through MenuScene and advances it with PlayerLoop.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// The popup text shown when an online feature is asked for without a login.
    /// </summary>
    const string PleaseLogin = "You will not be able to use the online features, please login";

    /// <summary>
    /// Overwrites a fresh SettingsClass from the settings JSON, so fields missing from the file
    /// keep their defaults.
    /// </summary>
    static SettingsClass Settings(TestScene scene)
    {
        var s = new SettingsClass();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(scene.Data, "settings")), s);
        return s;
    }

    /// <summary>
    /// Seeds the server with one account, bob / secret1. This makes "bob" a taken name in the
    /// register test and a valid login elsewhere.
    /// </summary>
    static void Account(TestServer server) =>
        File.WriteAllText(Path.Combine(server.Data, "accounts.json"), "{\"bob\": {\"pass\": \"secret1\", \"mail\": \"b@x.y\"}}");

    /// <summary>
    /// One frame after Build lets the start-up code run before the test begins clicking.
    /// </summary>
    static MenuScene.Menu Started()
    {
        var m = MenuScene.Build();
        PlayerLoop.Frame();
        return m;
    }

    /// <summary>
    /// After each click, both SelectMenu.showMenu and the animator's last clip are checked.
    /// </summary>
    [Fact]
    public void ButtonsNavigateTheMenuAndCreateOpensTheEditorWithNoLevel()
    {
        using var scene = new TestScene();
        var m = Started();
        Assert.Equal("start_menu", m.Anim.lastPlayed);
        m.Click("PlayGame");
        Assert.Equal(("selectmode", "play_game"), (SelectMenu.showMenu, m.Anim.lastPlayed));
        m.Click("Story");
        Assert.Equal(("playgame", "story", "playgame"), (SelectMenu.showMenu, m.Anim.lastPlayed, GB.LevelMenu));
        m.Click("BackStory");
        Assert.Equal(("selectmode", "close story"), (SelectMenu.showMenu, m.Anim.lastPlayed));
        m.Click("BackPlayMenu");
        m.Click("Options");
        Assert.Equal(("options", "options"), (SelectMenu.showMenu, m.Anim.lastPlayed));
        m.Click("BackOptions");
        Assert.Equal(("main", "close options"), (SelectMenu.showMenu, m.Anim.lastPlayed));
        m.Click("Exit");
        Assert.True(Application.QuitRequested);
        // Reset so the flag from Exit cannot affect the rest of the test.
        Application.QuitRequested = false;
        m.Click("Editor");
        Assert.Equal(("editor", "editor menu", "leveleditor"), (SelectMenu.showMenu, m.Anim.lastPlayed, GB.LevelMenu));
        Assert.True(m.Parts["Create"].activeSelf);
        // Set beforehand so the test can see Create clear it.
        GB.LevelName = "track17";
        string loaded = null;
        // Subscribed before the click. The load is seen only after the following frame.
        SceneManager.sceneLoaded += (s, mode) => loaded = s.name;
        m.Click("Create");
        PlayerLoop.Frame();
        Assert.Equal("editor", loaded);
        Assert.Null(GB.LevelName);
    }

    /// <summary>
    /// GB.Perehod picks the list to reopen. Each case gives the shown menu, GB.LevelMenu and the
    /// number of levels listed, e.g. six for challenge.
    /// </summary>
    [Theory]
    [InlineData("BackPlayGame", "playgame", "playgame", 2)]
    [InlineData("BackPlayChallenge", "challenge", "challenge", 6)]
    [InlineData("BackGameEditor", "editor", "leveleditor", 1)]
    [InlineData("Backcommunity", "community", "community", 0)]
    public void ReturningFromALevelReopensItsListSilently(string perehod, string shown, string levelMenu, int levels)
    {
        using var scene = new TestScene();
        GB.Perehod = perehod;
        // The community case needs a login; the popup test shows Community without one raising the
        // login popup.
        GB.Login = "me";
        var m = Started();
        // Ten frames give the list time to load. MainScene stays hidden and no one-shot sound
        // plays.
        PlayerLoop.Frames(10);
        Assert.Equal((shown, levelMenu, false), (SelectMenu.showMenu, GB.LevelMenu, m.Parts["MainScene"].activeSelf));
        Assert.Equal(levels, SelectLevel.LevelName.Count);
        Assert.Empty(m.UI.GetComponent<AudioSource>().oneShots);
    }

    /// <summary>
    /// Opening options leaves the music at 0.5. Switching Music, Sounds and Blood off sets each GB
    /// flag and saved flag to 1 and mutes the music.
    /// </summary>
    [Fact]
    public void OptionsReachGBTheSettingsFileAndTheScreen()
    {
        using var scene = new TestScene();
        var m = Started();
        var music = GameObject.Find("GameMusic").GetComponent<AudioSource>();
        m.Click("Options");
        Assert.Equal(0.5f, music.volume);
        m.Toggle("Music").isOn = false;
        m.Toggle("Sounds").isOn = false;
        m.Toggle("Blood").isOn = false;
        SettingsClass saved = Settings(scene);
        Assert.Equal((1, 1, 1, 0f), (GB.music_off, GB.sound_off, GB.blood_off, music.volume));
        Assert.Equal((1, 1, 1), (saved.music_off, saved.sound_off, saved.blood_off));
        // Counted so the test can show that BackOptions plays no sound here.
        int sounds = m.UI.GetComponent<AudioSource>().oneShots.Count;
        m.Click("BackOptions");
        Assert.Equal(sounds, m.UI.GetComponent<AudioSource>().oneShots.Count);

        // Graphics index 2 sets quality 2. Resolution index 0 gives 800x600 and index 2 a width of
        // 1280, and the choices are stored in PlayerPrefs.
        m.Parts["Graphics"].GetComponent<Dropdown>().value = 2;
        m.Toggle("Fullscreen").isOn = false;
        m.Parts["Resolution"].GetComponent<Dropdown>().value = 0;
        Assert.Equal((2, false, 800, 600), (QualitySettings.GetQualityLevel(), Screen.fullScreen, Screen.width, Screen.height));
        Assert.Equal((2, 0, 0), (PlayerPrefs.GetInt("UnityGraphicsQuality"), PlayerPrefs.GetInt("full"), PlayerPrefs.GetInt("resolution")));
        m.Parts["Resolution"].GetComponent<Dropdown>().value = 2;
        Assert.Equal(1280, Screen.width);
    }

    /// <summary>
    /// Without a login, Community raises the login popup and the menu stays on selectmode.
    /// </summary>
    [Fact]
    public void PopupShowsItsTextAndButtonsAndOkayOrNoClosesIt()
    {
        using var scene = new TestScene();
        var m = Started();
        m.Click("PlayGame");
        m.Click("Community");
        Assert.Equal((PleaseLogin, "selectmode"), (m.PopupText, SelectMenu.showMenu));
        // Only the middle "okay" button is shown.
        Assert.Equal(new[] { "okay" }, m.PopupButtons);
        m.Click("Middle");
        Assert.Null(m.PopupText);
        // The array holds the text, then the left, middle and right labels. The empty middle label
        // hides that button, leaving "no" and "yes".
        m.UI.SendMessage("show_popup", new object[] { "Sure?", "no", string.Empty, "yes" });
        Assert.Equal(new[] { "no", "yes" }, m.PopupButtons);
        m.Click("Left");
        Assert.Null(m.PopupText);
        m.UI.SendMessage("nologin");
        Assert.Equal(PleaseLogin, m.PopupText);
    }

    /// <summary>
    /// Trace: A and B give "ab". SHIFT turns red and makes C upper case, then SHIFT goes off, so D
    /// gives "d" and DEL removes it. Adding "@", a space and "1" gives "abC@ 1". A frame later the
    /// login filter drops "@".
    /// </summary>
    [Fact]
    public void KeysTypeIntoTheSelectedFieldThroughShiftDeleteAndItsFilter()
    {
        using var scene = new TestScene();
        var m = Started();
        m.Click("LoginButton");
        Assert.True(m.Keyboard.activeInHierarchy && m.Parts["character"].GetComponent<RapidBlurEffect>().enabled);
        Assert.Equal(43, m.Keyboard.GetComponentsInChildren<Button>().Length);
        m.Type("A", "B", "SHIFT");
        Assert.Equal(new Color(1, 0, 0, 1), m.Parts["SHIFT"].GetComponent<Button>().colors.normalColor);
        m.Type("C", "SHIFT", "D", "DEL", "@", " ", "1");
        Assert.Equal("abC@ 1", m.Fields[0].text);
        PlayerLoop.Frame();
        Assert.Equal("abC 1", m.Fields[0].text);
        m.Keys.SelectField(m.Fields[1]);
        m.Type("M", "@", "X", ".", " ", "Y");
        PlayerLoop.Frame();
        Assert.Equal("m@x.y", m.Fields[1].text);
        m.Click("CANCEL");
        Assert.False(m.Keyboard.activeSelf || m.Parts["character"].GetComponent<RapidBlurEffect>().enabled);
    }

    /// <summary>
    /// Each case fills all four fields, clicks OK and waits for a popup or for Welcome. Failing
    /// cases close their popup with Middle.
    /// </summary>
    [Fact]
    public void RegisterChecksEachFieldThenMakesTheAccountAndLogsIn()
    {
        using var scene = new TestScene();
        using var server = new TestServer();
        Account(server);
        var m = Started();
        m.Click("CreateAccount");
        // "al" is too short, "alx.y" has no "@", the passwords differ, and "bob" is the seeded
        // account. Only the last case succeeds.
        foreach (var (fields, popup) in new[] {
            (new[] { "al", "al@x.y", "secret", "secret" }, "The Username must contain more than two characters"),
            (new[] { "alice", "alx.y", "secret", "secret" }, "The email address is invalid"),
            (new[] { "alice", "al@x.y", "secret", "secret2" }, "The passwords do not match"),
            (new[] { "bob", "al@x.y", "secret", "secret" }, "This Username is already taken"),
            (new[] { "alice", "al@x.y", "secret", "secret" }, null) })
        {
            for (int i = 0; i < 4; i++) m.Fields[i].text = fields[i];
            m.Click("OK");
            Assert.True(TestScene.RunUntil(() => m.PopupText != null || m.Parts["Welcome"].activeSelf, 30));
            Assert.Equal(popup, m.PopupText);
            if (popup != null) m.Click("Middle");
        }
        Assert.Equal(("alice", "alice"), (m.Parts["Welcome"].GetComponent<Text>().text, Settings(scene).login));
        Assert.False(m.Keyboard.activeSelf || m.Parts["LoginButton"].activeSelf);
    }

    /// <summary>
    /// Each case builds the server with a version, or makes it or the network unreachable, then
    /// expects the matching popup and no Welcome.
    /// </summary>
    [Theory]
    [InlineData(16, "wrong", true, "Invalid Login. Try again...")]
    [InlineData(17, "secret1", true, "You will not be able to use the online features, please update the game")]
    [InlineData(16, "secret1", false, "There was a problem communicating with servers. Try again later")]
    [InlineData(16, "secret1", false, "No Internet connection :(")]
    public void LoginFailureShowsItsPopup(int version, string password, bool serverUp, string popup)
    {
        using var scene = new TestScene();
        using var server = new TestServer(version);
        Account(server);
        if (!serverUp) TestServer.Unreachable();
        // Reachability is restored in the finally block, so later tests still see a network.
        if (popup.StartsWith("No Internet")) Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            var m = Started();
            m.Click("LoginButton");
            m.Fields[0].text = "bob";
            m.Fields[1].text = password;
            m.Click("OK");
            Assert.True(TestScene.RunUntil(() => m.PopupText != null, 30));
            Assert.Equal(popup, m.PopupText);
            Assert.False(m.Parts["Welcome"].activeSelf);
        }
        finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    [Fact]
    public void StoredLoginLogsInAtStartAndLogoutClearsIt()
    {
        using var scene = new TestScene();
        using var server = new TestServer();
        Account(server);
        // With a stored login and password the menu logs in on its own. "r": 2 yields CameraZoom
        // -20 and res 100.
        File.WriteAllText(Path.Combine(scene.Data, "settings"), "{\"login\": \"bob\", \"password\": \"secret1\", \"r\": 2}");
        // No Started call here; RunUntil advances the frames.
        var m = MenuScene.Build();
        Assert.True(TestScene.RunUntil(() => m.Parts["Welcome"].activeSelf, 30));
        Assert.Equal((-20f, 100), (GB.CameraZoom, GB.res));
        Assert.Equal(("bob", -140f), (m.Parts["Welcome"].GetComponent<Text>().text, m.Parts["Logout"].transform.localPosition.x));
        // Logout empties GB.Login, the saved login and the login field, and brings back both
        // account buttons.
        m.Click("Logout");
        Assert.Equal(("", "", ""), (GB.Login, Settings(scene).login, m.Fields[0].text));
        Assert.True(m.Parts["LoginButton"].activeSelf && m.Parts["CreateAccount"].activeSelf);
        Assert.False(m.Parts["Welcome"].activeSelf);
    }
}
