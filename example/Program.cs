// The example host: plays the part of the Unity player for the game's scripts. It sets the data folder,
// loads the launch scene's object with StartScene, builds the menu's objects when "menu" loads, runs the
// player loop and prints what happened.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Console.WriteLine("data folder: " + Application.persistentDataPath);
        // Subscribed before the launch object is created, so any scene load that happens during
        // the frames below reaches this handler; only a scene named menu gets its objects built.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("scene loaded: " + scene.name);
            if (scene.name == "menu") BuildMenu();
        };

        // The launch object's script runs as the player loop below advances.
        new GameObject("Launch").AddComponent<StartScene>();
        // Three frames of the player loop; the folder reads that follow expect the launch work to
        // have happened by then.
        PlayerLoop.Frames(3);

        // Directory.GetFiles throws if the levels folder does not exist, and File.ReadAllText
        // throws if the settings file is missing.
        Console.WriteLine("levels: " + string.Join(", ", Directory.GetFiles(Application.persistentDataPath + "/levels")));
        Console.WriteLine("settings: " + File.ReadAllText(Application.persistentDataPath + "/settings"));
        foreach (string line in Debug.logs) Console.WriteLine("log: " + line);

        // The player taps PlayGame, then Story.
        foreach (string button in new[] { "PlayGame", "Story" })
        {
            // Finds the button by GameObject name across both arrays. First throws if no button
            // has that name, and menu is only set once BuildMenu has run. Invoking onClick calls
            // its listeners directly, with no pointer event.
            menu.MainButtons.Concat(menu.PlayButtons).First(b => b.name == button).onClick.Invoke();
            // Thirty frames pass between taps before the static screen value and the last
            // animation are read.
            PlayerLoop.Frames(30);
            Console.WriteLine("tap " + button + ": screen " + SelectMenu.showMenu + ", animation " + menu.MainAnim.lastPlayed);
        }
        // Each child of the story content is one level panel. Its first Text gives the title. The
        // second Image counts inactive ones too, because of the true argument, and the panel's own
        // components; it marks the level as locked when active. A panel with fewer than two images
        // makes the index throw.
        foreach (Transform panel in story.transform)
            Console.WriteLine("story level: " + panel.GetComponentInChildren<Text>().text
                + (panel.GetComponentsInChildren<Image>(true)[1].gameObject.activeSelf ? " (locked)" : ""));
    }

    /// <summary>
    /// Set by BuildMenu when the menu scene loads and read by Main after the taps.
    /// </summary>
    static SelectMenu menu;
    static GameObject story;

    /// <summary>
    /// Creates an object with the given component types and parents it. The false argument keeps
    /// its local transform values instead of adjusting them to preserve a world position.
    /// </summary>
    static GameObject Add(GameObject parent, string name, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
    /// <summary>
    /// Creates one child per name, each with a single T, and returns the components in the order of
    /// the names.
    /// </summary>
    static T[] Many<T>(GameObject parent, params string[] names) where T : Component
    {
        return names.Select(n => Add(parent, n, typeof(T)).GetComponent<T>()).ToArray();
    }

    // The menu scene: its camera, GameMusic and the UI manager object with the parts its scripts index.
    static void BuildMenu()
    {
        // The MainCamera tag is what lets Camera.main find this camera.
        new GameObject("Main Camera", typeof(Camera), typeof(LightTime)).tag = "MainCamera";
        // GameMusic ends up with two AudioSource components.
        new GameObject("GameMusic").AddComponent<AudioSource>().gameObject.AddComponent<AudioSource>();
        var ui = new GameObject("UI");
        // Kept inactive while components and fields are filled in. Awake and OnEnable of scripts
        // on an inactive object wait until SetActive(true) at the end, so they see every field
        // already set.
        ui.SetActive(false);
        ui.AddComponent<AudioSource>();
        menu = ui.AddComponent<SelectMenu>();
        ui.AddComponent<StartGame>();
        var levels = ui.AddComponent<SelectLevel>();
        var keys = ui.AddComponent<Keyboard17>();
        var popup = ui.AddComponent<Popup>();
        var game = ui.AddComponent<Game_start>();

        // MainMenu and the local main are the same object, and the animator is added to it.
        GameObject main = menu.MainMenu = Add(ui, "MainMenu", typeof(RectTransform));
        menu.MainAnim = main.AddComponent<Animator>();
        menu.MainScene = Add(main, "MainScene");
        menu.SelectEditor = Add(main, "SelectEditor");
        menu.ObjectsADD = Add(main, "ObjectsADD");
        menu.MainButtons = Many<Button>(main, "PlayGame", "Editor", "Options", "Shop", "Character", "Exit");
        menu.PlayButtons = Many<Button>(main, "Story", "Challenge", "Community");
        menu.Buttons = Many<Button>(main, "Back", "BackStory", "BackPlayMenu", "ClosedMission", "PlayLevelStory", "BackOptions", "Create");
        menu.HelpButtons = new[] { Add(main, "Help"), Add(main, "HelpCommunity") };
        // The options are created as toggles, but the field stores their GameObjects.
        menu.OptionsButtons = Many<Toggle>(main, "Sounds", "Music", "Blood").Select(t => t.gameObject).ToArray();
        menu.resolutionsDropdown = Add(main, "Resolution", typeof(Dropdown)).GetComponent<Dropdown>();
        menu.graphicsDropdown = Add(main, "Graphics", typeof(Dropdown)).GetComponent<Dropdown>();
        menu.fullscreenToggle = Add(main, "Fullscreen", typeof(Toggle)).GetComponent<Toggle>();
        menu.sel_audio = new AudioClip { name = "select" };
        menu.character = Add(main, "character", typeof(RapidBlurEffect));
        menu.Welcome = Add(main, "Welcome", typeof(Text));
        menu.LogoutB = Add(main, "Logout", typeof(RectTransform)).GetComponent<RectTransform>();
        menu.LoginButton = Add(main, "LoginButton", typeof(Button));
        menu.CreateAccount = Add(main, "CreateAccount", typeof(Button));
        // Login, Register and the keyboard group all refer to one object, and the four input
        // fields are its children.
        menu.Login = menu.Register = keys.KeyboardGroup = Add(main, "Keyboard");
        keys.field = Many<InputField>(keys.KeyboardGroup, "Login", "Mail", "Password", "Password2");
        keys.message = ui;
        popup.PopupWindow = Add(main, "Popup");
        popup.PopupText = Add(popup.PopupWindow, "Text", typeof(Text)).GetComponent<Text>();
        popup.PopupButtons = Many<Button>(popup.PopupWindow, "Left", "Middle", "Right");
        // Each popup button gets a child Text object.
        foreach (Button b in popup.PopupButtons) Add(b.gameObject, "Text", typeof(Text));

        // The story strip and the editor/community grid that SelectLevel fills.
        levels.LevsStory = Add(main, "Levels", typeof(RectTransform), typeof(ScrollRect));
        // Kept in story so Main can list the level panels after the taps.
        story = levels.ContentStory = Add(levels.LevsStory, "Content", typeof(RectTransform));
        var snap = story.AddComponent<SnapScrolling>();
        // Resources.Load returns null when no prefab exists at that path.
        snap.panPrefab = Resources.Load<GameObject>("Sprites/LevelStory");
        snap.scrollRect = levels.LevsStory.GetComponent<ScrollRect>();
        snap.UIManager = ui;
        levels.content = Add(main, "Content", typeof(RectTransform), typeof(ScrollSnapRect));
        levels.levs = Add(levels.content, "Levels", typeof(RectTransform));

        // The menu's background level.
        game.MainMenu = true;
        // Objects and Special are created at the scene root, not under the UI object.
        game.Objects = new GameObject("Objects");
        game.Special = new GameObject("Special");
        game.Pogoda = Add(ui, "Pogoda");
        // Activated last, so every script on the UI object starts with its fields in place.
        ui.SetActive(true);
    }
}
