/*
 * Builds the content paths for the side menu, settings, about and community popups, all under one
 * bundle prefix. Each method returns a fixed string, so results are the same on every call.
 */
namespace BB.App.Facelift.UserInterface.Options.Views
{
    public class OptionsAssetsPathResolver: IOptionsAssetsPathResolver
    {
        /// <summary>
        /// Changing this moves every path below at once; for example, GetOptionsPath returns
        /// BB/lobby/side_menu/scene#.object.
        /// </summary>
        private const string LobbyBundlePrefix = "BB/lobby";
        
        public string GetOptionsPath()
        {
            return $"{LobbyBundlePrefix}/side_menu/scene#.object";
        }

        public string GetSettingsPopupPath()
        {
            return $"{LobbyBundlePrefix}/settings/scene.object";
        }

        public string GetSettingsContentPath()
        {
            return $"{LobbyBundlePrefix}/settings/content_general#.object";
        }

        public string ResolveAboutPopupPath()
        {
            return $"{LobbyBundlePrefix}/about/scene.object";
        }

        public string ResolveCommunityPopupPath()
        {
            return $"{LobbyBundlePrefix}/follow_us/scene.object";
        }

        public string ResolveCommunityPopupItemPath()
        {
            return $"{LobbyBundlePrefix}/follow_us/item.object";
        }

        public string ResolveCommunityPopupConfigPath()
        {
            return $"{LobbyBundlePrefix}/follow_us/config.json";
        }
    }
}
