/*
 * Supplies asset paths for the gradual-unlock popups and featured-dock tooltips. Each path joins a
 * bundle id and an object name with a slash; for example the unlock popup path is its bundle id
 * followed by /scene.object.
 */
namespace BB.Features.GradualUnlock.Infrastructure
{
    public class GradualUnlockPathResolver : IGradualUnlockPathResolver
    {
        public string GetReachLevelPopupPath() => CombinePath("dynamic/features/gradual_unlock/reach_level_popup", "scene.object");

        public string GetGradualUnlockPopupPath() => CombinePath("dynamic/features/gradual_unlock/unlock_feature_popup", "scene.object");

        public string GetComingSoonPopupPath() => CombinePath("dynamic/features/gradual_unlock/coming_soon", "scene.object");

        public string GetFeaturedDockTabUnlockedTooltipPath() => CombinePath("dynamic/features/gradual_unlock/featured_menu_tooltips", "tab_unlocked_tooltip.object");

        public string GetFeaturedDockTabLockedTooltipPath() => CombinePath("dynamic/features/gradual_unlock/featured_menu_tooltips", "tab_locked_tooltip.object");

        private static string CombinePath(string bundleId, string objectName) => $"{bundleId}/{objectName}";
    }
}
