/*
 * Returns fixed builtin asset paths for the standalone side menu panel and its open-menu button.
 * Each call yields the same constant.
 */
namespace BB.App.StandaloneRound.Infrastructure;

internal class StandaloneRootPathResolver : IStandaloneRootPathResolver
{
    public string ResolveStandaloneMenuPanelView()
    {
        const string path = "builtin/hud/side_ftue/side_panel_ftue#@.object";

        return path;
    }

    public string ResolveStandaloneMenuButtonView()
    {
        const string path = "builtin/hud/side_ftue/menu_ftue#@.object";

        return path;
    }
}
