// Stand-in for the namespaces of packages the scripts only name in `using` lines (CnControls,
// TouchControlsKit, SplineMesh, AssemblyCSharp): nothing of them is called.
namespace CnControls { internal static class NamespaceMarker { } }
namespace TouchControlsKit { internal static class NamespaceMarker { } }
namespace SplineMesh { internal static class NamespaceMarker { } }
namespace AssemblyCSharp { internal static class NamespaceMarker { } }
