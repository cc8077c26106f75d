// Stand-in for UnityEngine.SceneManagement: LoadScene takes effect at the end of the frame (sceneUnloaded
// for the old scene, its objects destroyed, sceneLoaded for the new one). Scenes are not written: the
// host listens to sceneLoaded and builds that scene's objects.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { pending = sceneName; }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            sceneUnloaded?.Invoke(new Scene { name = sceneName });
            return new AsyncOperation();
        }

        internal static void EndOfFrame()
        {
            if (pending == null) return;
            string next = pending;
            pending = null;
            if (active.IsValid()) sceneUnloaded?.Invoke(active);
            PlayerLoop.DestroySceneObjects();
            active = new Scene { name = next };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
        internal static void Reset()
        {
            active = default(Scene);
            pending = null;
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
