// Stand-in for the UnityEngine.EventSystems namespace: the scripts only name it in a `using` line.
namespace UnityEngine.EventSystems { internal static class NamespaceMarker { } }
