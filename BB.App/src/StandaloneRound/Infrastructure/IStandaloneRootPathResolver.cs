/*
 * Resolves the standalone menu panel view path and menu button view path, each as a string.
 */
namespace BB.App.StandaloneRound.Infrastructure
{
    internal interface IStandaloneRootPathResolver
    {
        string ResolveStandaloneMenuPanelView();
        string ResolveStandaloneMenuButtonView();
    }
}
