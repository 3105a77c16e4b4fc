// Stand-in for the Unity engine (UnityEngine, not rebuilt here): src imports these namespaces but uses nothing from them;
// an internal marker makes each namespace exist so the `using` lines compile. (Deleting those usings makes this file unneeded.)
namespace UnityEngine.Events { internal static class NamespaceMarker { } }
namespace UnityEngine.EventSystems { internal static class NamespaceMarker { } }
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
