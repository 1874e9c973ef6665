// Replaces the XLog logging library's namespaces that the game imports without using anything from them.
namespace XLog.NET
{
    // Keeps the namespace in the assembly so `using XLog.NET;` resolves.
    internal static class NamespaceMarker
    {
    }
}

namespace XLog.Sources
{
    // Keeps the namespace in the assembly so `using XLog.Sources;` resolves.
    internal static class NamespaceMarker
    {
    }
}

namespace XLog.UnityEngine
{
    // Keeps the namespace in the assembly so `using XLog.UnityEngine;` resolves.
    internal static class NamespaceMarker
    {
    }
}

namespace XLogExtension
{
    // Keeps the namespace in the assembly so `using XLogExtension;` resolves.
    internal static class NamespaceMarker
    {
    }
}
