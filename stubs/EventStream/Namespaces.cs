// Replaces the EventStream library's namespace the game imports without using anything from it.
namespace EventStream.Extensions
{
    // Keeps the namespace in the assembly so `using EventStream.Extensions;` resolves.
    internal static class NamespaceMarker
    {
    }
}
