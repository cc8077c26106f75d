// Stand-in for the UnityEngine.Networking namespace: the scripts only name it in `using` lines.
namespace UnityEngine.Networking
{
    internal static class NamespaceMarker { }
}
