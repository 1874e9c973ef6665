/*
 * Supplies fixed asset paths for the standalone tutorial's menu panel view and its menu button
 * view. No input changes either path.
 */
namespace BB.App.StandaloneTutorial.Infrastructure
{
    internal class StandaloneRootPathResolver : IStandaloneRootPathResolver
    {
        public string ResolveStandaloneMenuPanelView()
        {
            return "builtin/hud/side_ftue/side_panel_ftue#@.object";
        }

        public string ResolveStandaloneMenuButtonView()
        {
            return "builtin/hud/side_ftue/menu_ftue#@.object";
        }
    }
}
