// Stand-in for namespaces of outside libraries and plug-ins that the game only imports (a `using` line, nothing used from them):
// Boomlagoon.JSON (asset-store JSON library) and the plug-in namespaces DeviceKit, UniEvent and HttpUtil.
// A namespace reaches another assembly only through a type in it, hence one internal marker each.
namespace Boomlagoon.JSON { internal static class NamespaceMarker { } }
namespace DeviceKit { internal static class NamespaceMarker { } }
namespace UniEvent { internal static class NamespaceMarker { } }
namespace HttpUtil { internal static class NamespaceMarker { } }
