// Shared scene helper: each test gets an empty engine, a fresh data folder and the game's static state
// back at its start values; objects are built as the scenes hold them and the player loop runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestScene : IDisposable
{
    public readonly string Data;

    public TestScene()
    {
        PlayerLoop.Reset();
        ResetStatics(typeof(GB).Assembly);
        Data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Data);
        Application.persistentDataPath = Data;
        Application.productName = null;
        Application.dataPath = Root();
        Lean.LeanTouch.OverGui = false;
        AppodealAds.Unity.Api.Appodeal.calls.Clear();
    }

    // The project's root, which holds Resources/ (the tests may run from any build folder).
    static string Root([System.Runtime.CompilerServices.CallerFilePath] string file = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(file));
    }

    static Dictionary<FieldInfo, object> initial;

    // Static fields of the game's classes start over, as they do when the game is launched: each gets a
    // fresh copy of the value it held before any test ran.
    static void ResetStatics(Assembly assembly)
    {
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type t in assembly.GetTypes())
                if (!t.IsGenericTypeDefinition)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) initial[f] = Fresh(f.GetValue(null));
        }
        foreach (var pair in initial) pair.Key.SetValue(null, Fresh(pair.Value));
    }

    static object Fresh(object value)
    {
        switch (value)
        {
            case null: return null;
            case string _: return value;
            case Array a: return a.Clone();
            case IList list when value.GetType().IsGenericType:
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(item);
                return copy;
            case IDictionary map:
                var table = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in map) table.Add(entry.Key, entry.Value);
                return table;
            case UnityEngine.Object _: return value;
        }
        Type type = value.GetType();
        return type.IsValueType || type.GetConstructor(Type.EmptyTypes) == null ? value : Activator.CreateInstance(type);
    }

    /// <summary>The product name the game's ads are set up for: the string StartGame.Start compares
    /// Application.productName with, read from the game's own code.</summary>
    public static string ProductName()
    {
        MethodInfo start = typeof(StartGame).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic);
        byte[] il = start.GetMethodBody().GetILAsByteArray();
        for (int i = 0; i + 10 <= il.Length; i++)
            if (il[i] == 0x28 && il[i + 5] == 0x72 && Resolves(start.Module, BitConverter.ToInt32(il, i + 1), "get_productName"))
                return start.Module.ResolveString(BitConverter.ToInt32(il, i + 6));
        throw new InvalidOperationException("no product name in StartGame.Start");
    }

    static bool Resolves(Module module, int token, string name)
    {
        try { return module.ResolveMethod(token).Name == name; } catch (ArgumentException) { return false; }
    }

    /// <summary>A GameObject with the given components, added in order.</summary>
    public static GameObject Make(string name, params Type[] components)
    {
        var go = new GameObject(name);
        foreach (Type c in components) go.AddComponent(c);
        return go;
    }

    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = Make(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>Runs frames until the condition holds (at most the given count); true when it held.</summary>
    public static bool RunUntil(Func<bool> condition, int frames = 600)
    {
        for (int i = 0; i < frames; i++)
        {
            if (condition()) return true;
            PlayerLoop.Frame();
        }
        return condition();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
