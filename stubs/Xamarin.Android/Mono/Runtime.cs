// Stand-in for Mono.Runtime of the Xamarin.Android runtime: .NET keeps no Mono signal handlers, so removing and reinstalling them does nothing.
namespace Mono
{
    public static class Runtime
    {
        public static void RemoveSignalHandlers()
        {
        }

        public static void InstallSignalHandlers()
        {
        }
    }
}
