// The example host: plays the part of the Unity player for the game's scripts. It sets the data folder,
// loads the launch scene's object with StartScene, builds the menu's objects when "menu" loads, runs the
// player loop and prints what happened.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main()
    {
        Console.WriteLine("data folder: " + Application.persistentDataPath);
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("scene loaded: " + scene.name);
            if (scene.name == "menu") BuildMenu();
        };

        new GameObject("Launch").AddComponent<StartScene>();
        PlayerLoop.Frames(3);

        Console.WriteLine("levels: " + string.Join(", ", Directory.GetFiles(Application.persistentDataPath + "/levels")));
        Console.WriteLine("settings: " + File.ReadAllText(Application.persistentDataPath + "/settings"));
        foreach (string line in Debug.logs) Console.WriteLine("log: " + line);
    }

    // The menu scene's UI manager object.
    static void BuildMenu()
    {
        new GameObject("UI").AddComponent<StartGame>();
    }
}
