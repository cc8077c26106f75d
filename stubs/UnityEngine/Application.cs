// Stand-in for UnityEngine.Application, the NetworkReachability enum and SleepTimeout.
// Settings (the host may also set each property; setting null goes back to the setting):
//   persistentDataPath: environment variable GAME_DATA_PATH, default ~/.game-data (created when read);
//   dataPath (the folder holding Resources/): GAME_ASSETS_PATH, default the nearest folder upwards from
//     the program's folder (else from the current folder) that contains "Resources";
//   productName: GAME_PRODUCT_NAME, default empty.
// internetReachability, targetFrameRate only keep what they are given; Quit() is recorded in QuitRequested.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public const string DataPathVariable = "GAME_DATA_PATH";
        public const string AssetsPathVariable = "GAME_ASSETS_PATH";
        public const string ProductNameVariable = "GAME_PRODUCT_NAME";

        static readonly object gate = new object();
        static string persistentOverride, dataOverride, productOverride;
        static string createdPersistentPath, foundDataPath;

        public static string persistentDataPath
        {
            get
            {
                string path = Normalize(persistentOverride ?? Setting(DataPathVariable)
                    ?? Path.Combine(HomeFolder(), ".game-data"));
                lock (gate)
                {
                    if (path != createdPersistentPath || !Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                        createdPersistentPath = path;
                    }
                }
                return path;
            }
            set { persistentOverride = value; }
        }

        public static string dataPath
        {
            get
            {
                string path = dataOverride ?? Setting(AssetsPathVariable);
                if (path != null) return Normalize(path);
                lock (gate)
                {
                    if (foundDataPath == null) foundDataPath = Normalize(FindResourcesParent());
                    return foundDataPath;
                }
            }
            set { dataOverride = value; }
        }

        public static string productName
        {
            get { return productOverride ?? Environment.GetEnvironmentVariable(ProductNameVariable) ?? ""; }
            set { productOverride = value; }
        }

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        // Host side: true once the scripts have called Quit (the host decides what to do with it).
        public static bool QuitRequested { get; set; }

        public static void Quit()
        {
            QuitRequested = true;
        }

        static string Setting(string variable)
        {
            string value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        static string HomeFolder()
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return string.IsNullOrEmpty(home) ? Path.GetTempPath() : home;
        }

        static string FindResourcesParent()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "Resources"))) return dir.FullName;
            return AppContext.BaseDirectory;
        }

        // Unity's form: full path, forward slashes, no trailing slash.
        static string Normalize(string path)
        {
            string full = Path.GetFullPath(path).Replace('\\', '/');
            return full.Length > 1 ? full.TrimEnd('/') : full;
        }
    }
}
