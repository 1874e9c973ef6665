namespace BB.Features.Infra
{
    /// <summary>
    /// The call form of BB.App's Facelift map panel, which hands its options by reference; the
    /// launcher's options replace them.
    /// </summary>
    public static class MapPanelFeatureLauncherExtensions
    {
        public static bool CheckConditions(this IMapPanelFeatureLauncher launcher, BB.Controllers.IEvent e,
            ref MapPanelFeatureLaunchOptions options)
        {
            var result = launcher.CheckConditions(e, out var launcherOptions);
            options = launcherOptions;
            return result;
        }
    }
}
