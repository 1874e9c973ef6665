/*
 * Holds two flags for focus steps: whether to register a navigation-blocking cancellable, and
 * whether to re-add it after every navigation update.
 */
namespace BB.Features.Tutorial.Steps
{
    public class NavigationParams
    {
        public readonly bool BlockNavigation;
        public readonly bool AlwaysOnTop;

        public NavigationParams(bool blockNavigation, bool alwaysOnTop)
        {
            BlockNavigation = blockNavigation;
            AlwaysOnTop = alwaysOnTop;
        }
    }
}
