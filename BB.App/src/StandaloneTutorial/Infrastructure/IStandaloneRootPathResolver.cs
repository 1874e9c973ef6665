/*
 * Resolves view paths for the standalone menu panel and button.
 */
namespace BB.App.StandaloneTutorial.Infrastructure
{
    interface IStandaloneRootPathResolver
    {
        string ResolveStandaloneMenuPanelView();

        string ResolveStandaloneMenuButtonView();
    }
}
