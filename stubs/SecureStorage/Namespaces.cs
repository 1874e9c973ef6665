// Replaces the SecureStorage library's namespace the game imports without using anything from it.
namespace SecureStorage.Core
{
    // Keeps the namespace in the assembly so `using SecureStorage.Core;` resolves.
    internal static class NamespaceMarker
    {
    }
}
