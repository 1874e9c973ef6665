/*
 * Builds asset paths for pick crab theme resources by inserting the theme name and a fixed file
 * name into a format string. Both dock icons use the scene object, and all three reward icons
 * share one folder.
 */
namespace BB.Features.PickCrab.Common.Resources
{
    internal class PickCrabPathResolver : IPickCrabPathResolver
    {
        private const string FeaturedDockIconPathFormat = "dynamic/features/pick_crab/themes/{0}/fd_icon/{1}";
        private const string FeaturedDockIconFaceliftPathFormat = "dynamic/features/pick_crab/themes/{0}/fd_icon_facelift/{1}";
        /// <summary>
        /// Example: theme "beach" with GetExtraPickIconPath gives
        /// dynamic/features/pick_crab/themes/beach/reward_icon/extra_pick.object; a null theme
        /// becomes an empty path segment.
        /// </summary>
        private const string RewardIconPathFormat = "dynamic/features/pick_crab/themes/{0}/reward_icon/{1}";

        public string GetFeaturedDockIconPath(string themeName)
        {
            return string.Format(FeaturedDockIconPathFormat, themeName, "scene.object");
        }
        
        public string GetFeaturedDockIconFaceliftPath(string themeName)
        {
            return string.Format(FeaturedDockIconFaceliftPathFormat, themeName, "scene.object");
        }

        public string GetEventSymbolIconPath(string themeName)
        {
            return string.Format(RewardIconPathFormat, themeName, "event_symbol.object");
        }
        
        public string GetProgressSymbolIconPath(string themeName)
        {
            return string.Format(RewardIconPathFormat, themeName, "progress.object");
        }
        
        public string GetExtraPickIconPath(string themeName)
        {
            return string.Format(RewardIconPathFormat, themeName, "extra_pick.object");
        }
    }
}
