// Scene helper for the editor's level files: the popup, the photo menu and the upload panel on the editor
// camera; scene changes rebuilding "game" and "editor" for test play.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class EditorScene
{
    public static string Levels { get { return Application.persistentDataPath + "/levels/"; } }

    static partial void AddFiles(GameObject camera, Dictionary<string, object> shared)
    {
        GameObject canvas = ((GameObject)shared["KeyboardGroup"]).transform.parent.gameObject;
        if (!camera.GetComponent<Popup>())
        {
            var popup = camera.AddComponent<Popup>();
            popup.PopupWindow = Inactive(TestScene.Child(canvas, "Popup"));
            popup.PopupText = TestScene.Child(popup.PopupWindow, "PopupText", typeof(Text)).GetComponent<Text>();
            popup.PopupButtons = new[] { "Left", "Middle", "Right" }.Select(n =>
            {
                GameObject b = TestScene.Child(popup.PopupWindow, n, typeof(Image), typeof(Button));
                TestScene.Child(b, "Text", typeof(Text));
                return b.GetComponent<Button>();
            }).ToArray();
        }
        GameObject photo = TestScene.Child(canvas, "Photo", typeof(CanvasGroup));
        shared["ImagePhoto"] = TestScene.Child(photo, "ImagePhoto", typeof(Image)).GetComponent<Image>();
        shared["ImageText"] = TestScene.Child(photo, "ImageText", typeof(Text)).GetComponent<Text>();
        GameObject upload = Inactive(TestScene.Child(canvas, "LevelUpload", typeof(Image)));
        foreach (string n in new[] { "Title", "Level", "User" })
            TestScene.Child(TestScene.Child(upload, n, typeof(Image)), "Text", typeof(Text));
        shared["LevelUpload"] = upload;
    }

    /// <summary>The popup's text while it shows, else null.</summary>
    public static string Popup(GameObject cam)
    {
        var p = cam.GetComponent<Popup>();
        return p.PopupWindow.activeSelf ? p.PopupText.text : null;
    }

    /// <summary>Presses the popup's button of that label.</summary>
    public static void Answer(GameObject cam, string label)
    {
        cam.GetComponent<Popup>().PopupButtons.Single(b => b.gameObject.activeSelf && b.GetComponentInChildren<Text>().text == label).onClick.Invoke();
        PlayerLoop.Frame();
    }

    /// <summary>Clicks the editor's button of that name and runs a frame.</summary>
    public static void Choose(GameObject cam, string button)
    {
        Array.Find(cam.GetComponent<Draw_my>().MenuButtons, b => b.name == button).onClick.Invoke();
        PlayerLoop.Frame();
    }

    /// <summary>Writes a level file from the data, with a picture when asked.</summary>
    public static void Write(SaveClass level, string name, bool picture = true)
    {
        Directory.CreateDirectory(Levels);
        File.WriteAllBytes(Levels + name, GameScene.Pack(level));
        if (picture) File.WriteAllBytes(Levels + name + ".jpg", new Texture2D(4, 4).EncodeToJPG());
    }

    /// <summary>Loads the "editor" scene on that level file; "game" and "editor" are built whenever they load.</summary>
    public static GameObject Open(SaveClass level, string name = "test", bool picture = true)
    {
        Write(level, name, picture);
        GB.LevelName = name;
        File.WriteAllText(Application.persistentDataPath + "/settings", "{\"help_editor\":1}");
        SceneManager.sceneLoaded += (s, m) => { if (s.name == "game") GameScene.Build(); if (s.name == "editor") Build(); };
        SceneManager.LoadScene("editor");
        PlayerLoop.Frames(2);
        return Camera.main.gameObject;
    }
}
