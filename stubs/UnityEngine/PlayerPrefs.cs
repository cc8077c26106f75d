// Stand-in for UnityEngine.PlayerPrefs: keys and values kept in playerprefs.json (one JSON object) under
// Application.persistentDataPath. Read again whenever persistentDataPath changes or the file changed on
// disk (a host that clears its data folder starts afresh); every change is written at once, Save too.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which keeps changes in memory until Save or quit, SetInt replaces the file
    /// through a .tmp copy at once. A file that is not valid JSON reads as empty and is overwritten
    /// by the next write.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string FileName = "playerprefs.json";

        static readonly object gate = new object();
        static string loadedFrom;
        static DateTime loadedStamp;
        static JObject values = new JObject();

        public static void SetInt(string key, int value)
        {
            lock (gate)
            {
                Current()[key] = value;
                Write();
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (gate)
            {
                JToken token = Current()[key];
                if (token == null || token.Type != JTokenType.Integer) return defaultValue;
                long value = (long)token;
                return value < int.MinValue || value > int.MaxValue ? defaultValue : (int)value;
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                Current();
                Write();
            }
        }

        static JObject Current()
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            DateTime stamp = Stamp(path);
            if (path != loadedFrom || stamp != loadedStamp)
            {
                values = Load(path);
                loadedFrom = path;
                loadedStamp = stamp;
            }
            return values;
        }

        static JObject Load(string path)
        {
            if (!File.Exists(path)) return new JObject();
            try { return JObject.Parse(File.ReadAllText(path)); }
            catch (JsonException) { return new JObject(); }
        }

        static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            string temp = loadedFrom + ".tmp";
            File.WriteAllText(temp, values.ToString(Formatting.Indented));
            File.Move(temp, loadedFrom, true);
            loadedStamp = Stamp(loadedFrom);
        }

        static DateTime Stamp(string path)
        {
            return File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
        }
    }
}
