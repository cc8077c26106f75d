// Stand-in for Standard Assets' UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager: virtual
// buttons by name, held from SetButtonDown until SetButtonUp.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, bool> held = new Dictionary<string, bool>();

        public static void SetButtonDown(string name) { held[name] = true; }
        public static void SetButtonUp(string name) { held[name] = false; }
        public static bool GetButton(string name) { return held.TryGetValue(name, out bool down) && down; }
    }
}
