// Menu scene helper: builds what the "menu" scene holds — the camera, GameMusic with two AudioSources and
// the UI manager object (SelectMenu, StartGame, SelectLevel, Keyboard17, Popup, Game_start with MainMenu)
// with the buttons, toggles, dropdowns, panels and keyboard its scripts index — wired as the scene wires
// them. The level lists' parts are added by AddLists (MenuScene.Lists.cs) before the UI object wakes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class MenuScene
{
    /// <summary>
    /// Holds handles to the built menu so tests can drive and inspect it. Parts maps object names
    /// to GameObjects and is filled by Part, by AddLists's own helper (which uses its own keys,
    /// such as "ContentStory") and by the keyboard loop in Build.
    /// </summary>
    public sealed class Menu
    {
        public GameObject UI, Keyboard, Window;
        public SelectMenu Select;
        public SelectLevel Levels;
        public Keyboard17 Keys;
        public Game_start Game;
        public Animator Anim;
        public InputField[] Fields;
        public readonly Dictionary<string, GameObject> Parts = new Dictionary<string, GameObject>();

        /// <summary>
        /// Invoking onClick runs the button's listeners directly, so its interactable state and
        /// raycasts play no part. A name that is not in Parts throws KeyNotFoundException.
        /// </summary>
        public void Click(string name) => Parts[name].GetComponent<Button>().onClick.Invoke();
        public Toggle Toggle(string name) => Parts[name].GetComponent<Toggle>();
        /// <summary>
        /// Null while the window is inactive, which is how the tests tell a closed popup. The
        /// PopupText child is added before the button labels, so the first Text found under the
        /// window is the message.
        /// </summary>
        public string PopupText => Window.activeSelf ? Window.GetComponentInChildren<Text>().text : null;
        /// <summary>The labels of the popup's shown buttons, left to right.</summary>
        public string[] PopupButtons => Window.GetComponentsInChildren<Button>().Select(b => b.GetComponentInChildren<Text>().text).ToArray();
        /// <summary>
        /// Clicks the named keys in order, e.g. Type("A", "B") presses A then B. Keyboard keys
        /// reach Parts only through the loop over the keyboard's children in Build.
        /// </summary>
        public void Type(params string[] keys) { foreach (string k in keys) Click(k); }
    }

    /// <summary>
    /// Implemented in MenuScene.Lists.cs. The call in Build depends on that body, because a partial
    /// void method with no implementation is removed together with its calls.
    /// </summary>
    static partial void AddLists(Menu menu);

    /// <summary>
    /// UI is kept inactive while its components are added and wired. Awake only runs once it is
    /// activated at the end, so every field is set by then.
    /// </summary>
    public static Menu Build()
    {
        // The MainCamera tag is what lets Camera.main find this camera.
        GameObject cam = TestScene.Make("Main Camera", typeof(Camera), typeof(LightTime));
        cam.tag = "MainCamera";
        // Tests read the music volume through GetComponent, which returns the first of the two
        // sources.
        TestScene.Make("GameMusic", typeof(AudioSource), typeof(AudioSource));
        // Objects and Special are active root objects, so GameObject.Find can return them when
        // Game_start's fields are set further down.
        TestScene.Make("Objects");
        TestScene.Make("Special");
        var m = new Menu { UI = new GameObject("UI") };
        m.UI.SetActive(false);
        m.UI.AddComponent<AudioSource>();
        m.Select = m.UI.AddComponent<SelectMenu>();
        m.UI.AddComponent<StartGame>();
        m.Levels = m.UI.AddComponent<SelectLevel>();
        m.Keys = m.UI.AddComponent<Keyboard17>();
        var popup = m.UI.AddComponent<Popup>();
        m.Game = m.UI.AddComponent<Game_start>();

        // A null parent puts the part under UI. The object is registered under its own name, so a
        // repeated name replaces the earlier entry.
        GameObject Part(string name, GameObject parent, params Type[] types)
        {
            GameObject go = TestScene.Child(parent ?? m.UI, name, types);
            m.Parts[name] = go;
            return go;
        }
        // Builds one child per name, each carrying T, and returns their components in the order
        // the names are given.
        T[] Many<T>(GameObject parent, params string[] names) where T : Component =>
            names.Select(n => Part(n, parent, typeof(T)).GetComponent<T>()).ToArray();
        // A button with a child Text, so PopupButtons can read its label.
        Button Labelled(string name, GameObject parent)
        {
            GameObject b = Part(name, parent, typeof(Image), typeof(Button));
            TestScene.Child(b, "Text", typeof(Text));
            return b.GetComponent<Button>();
        }

        // Main canvas, its screens and the options.
        SelectMenu s = m.Select;
        s.MainMenu = Part("MainMenu", null, typeof(RectTransform), typeof(Animator));
        s.MainAnim = m.Anim = s.MainMenu.GetComponent<Animator>();
        s.MainScene = Part("MainScene", s.MainMenu);
        s.SelectEditor = Part("SelectEditor", s.MainMenu);
        s.OptionsScene = Part("OptionsScene", s.MainMenu);
        s.ObjectsADD = Part("ObjectsADD", s.MainMenu);
        s.MainButtons = Many<Button>(s.MainScene, "PlayGame", "Editor", "Options", "Shop", "Character", "Exit");
        s.PlayButtons = Many<Button>(s.MainScene, "Story", "Challenge", "Community");
        s.Buttons = Many<Button>(s.MainScene, "Back", "BackStory", "BackPlayMenu", "ClosedMission", "PlayLevelStory", "BackOptions", "Create");
        s.HelpButtons = new[] { Part("Help", s.MainScene), Part("HelpCommunity", s.MainScene) };
        s.OptionsButtons = Many<Toggle>(s.OptionsScene, "Sounds", "Music", "Blood").Select(t => t.gameObject).ToArray();
        s.resolutionsDropdown = Part("Resolution", s.OptionsScene, typeof(Dropdown)).GetComponent<Dropdown>();
        s.graphicsDropdown = Part("Graphics", s.OptionsScene, typeof(Dropdown)).GetComponent<Dropdown>();
        // The three quality names give indices 0 to 2. The options test picks index 2 and expects
        // quality level 2.
        s.graphicsDropdown.AddOptions(new List<string> { "Low", "Medium", "High" });
        s.fullscreenToggle = Part("Fullscreen", s.OptionsScene, typeof(Toggle)).GetComponent<Toggle>();
        // These listeners are wired here, so setting a dropdown or toggle value in a test reaches
        // SelectMenu.
        s.resolutionsDropdown.onValueChanged.AddListener(s.SetResolutions);
        s.graphicsDropdown.onValueChanged.AddListener(s.SetQuality);
        s.fullscreenToggle.onValueChanged.AddListener(s.SetFullscreen);
        s.sel_audio = new AudioClip { name = "sel" };

        // Accounts: the login bar, the blurred character and the keyboard panel with its fields.
        s.character = Part("character", s.MainMenu, typeof(RapidBlurEffect));
        // Welcome starts hidden. The account tests take its activation as the sign of a finished
        // login.
        s.Welcome = Part("Welcome", s.MainScene, typeof(Text));
        s.Welcome.SetActive(false);
        s.LogoutB = Part("Logout", s.MainScene, typeof(RectTransform), typeof(Button)).GetComponent<RectTransform>();
        s.LoginButton = Part("LoginButton", s.MainScene, typeof(Button));
        s.CreateAccount = Part("CreateAccount", s.MainScene, typeof(Button));
        s.LoginButton.GetComponent<Button>().onClick.AddListener(s.Login_show);
        s.CreateAccount.GetComponent<Button>().onClick.AddListener(s.Register_show);
        s.LogoutB.GetComponent<Button>().onClick.AddListener(s.Logout);
        // The keys are built on an active panel (they look up their Text), then it joins the menu, closed.
        m.Keyboard = s.Login = s.Register = m.Parts["Keyboard"] = TestScene.Make("Keyboard");
        m.Keys.KeyboardGroup = m.Keyboard;
        m.Keys.message = m.UI;
        // Field order is Login, Mail, Password, Password2, and tests address the fields by these
        // indices.
        m.Keys.field = m.Fields = Many<InputField>(m.Keyboard, "Login", "Mail", "Password", "Password2");
        Part("Ads", m.Keyboard, typeof(Toggle));
        m.Keys.WeightHeight = new Vector2(110, 110);
        // The four loops make 36 + 2 + 3 + 2 = 43 keys, the button count the keyboard test
        // expects.
        for (int i = 0; i < 36; i++) m.Keys.CreateButtons();
        for (int i = 0; i < 2; i++) m.Keys.CreateButtons2();
        for (int i = 0; i < 3; i++) m.Keys.CreateButtons3();
        for (int i = 0; i < 2; i++) m.Keys.CreateButtons4();
        // Runs after every Create call, so each key is registered under its own name, e.g. "SHIFT"
        // or "OK", and can be used by Click and Type.
        foreach (Transform key in m.Keyboard.transform) m.Parts[key.name] = key.gameObject;
        // Passing false keeps the panel's local placement as built when it is moved under
        // MainMenu.
        m.Keyboard.transform.SetParent(s.MainMenu.transform, false);
        m.Keyboard.SetActive(false);

        // The popup window.
        m.Window = popup.PopupWindow = Part("Popup", s.MainMenu);
        m.Window.SetActive(false);
        popup.PopupText = Part("PopupText", m.Window, typeof(Text)).GetComponent<Text>();
        // The Left, Middle and Right buttons are what the tests click to close a popup.
        popup.PopupButtons = new[] { Labelled("Left", m.Window), Labelled("Middle", m.Window), Labelled("Right", m.Window) };

        // The menu's background level.
        m.Game.MainMenu = true;
        // Finds the roots made at the top of Build by name.
        m.Game.Objects = GameObject.Find("Objects");
        m.Game.Special = GameObject.Find("Special");
        m.Game.Pogoda = Part("Pogoda", null);

        // Adds the level lists while UI is still inactive, so they exist before the UI scripts
        // wake.
        AddLists(m);
        // Activation wakes the scripts. Start-time work still waits for a frame, which is why
        // Started runs one.
        m.UI.SetActive(true);
        return m;
    }
}
