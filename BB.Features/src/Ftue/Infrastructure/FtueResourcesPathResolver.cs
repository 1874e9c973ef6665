/*
 * Builds the resource paths for the tutorial's bundles by joining a bundle id and an object file
 * name with a slash. MapTutorialBundleId exposes the raw bundle id, which the loader downloads as
 * a whole. The expired daub alert tooltip object is also resolved inside that same bundle.
 */
namespace BB.Features.Ftue.Infrastructure
{
    public class FtueResourcesPathResolver : IFtueResourcesPathResolver
    {
        private const string MapTutorialBundle = "dynamic/features/ftue/map_tutorial";
        private const string TipsBundle = "dynamic/features/ftue/tips";
        private const string PowerupWidgetTutorialBundle = "dynamic/features/ftue/top_panel/powerups";
        private const string StorePowerupTutorialBundle = "dynamic/features/ftue/store_tutorial/powerups";

        /// <summary>
        /// The bare bundle id with no object name, used where a whole bundle is downloaded rather
        /// than a single object.
        /// </summary>
        public string MapTutorialBundleId => MapTutorialBundle;

        public string GetTipsPath()
        {
            return CombinePath(TipsBundle, "scene.object");
        }

        public string GetPowerupWidgetSunPath()
        {
            return CombinePath(PowerupWidgetTutorialBundle, "sun.object");
        }

        public string GetPowerupWidgetFingerPath()
        {
            return CombinePath(PowerupWidgetTutorialBundle, "finger.object");
        }

        public string GetStorePowerupTutorialPath()
        {
            return CombinePath(StorePowerupTutorialBundle, "scene.object");
        }

        public string GetStorePowerupTutorialCoinPath()
        {
            return CombinePath(StorePowerupTutorialBundle, "coin.object");
        }

        public string GetStorePowerupTutorialStarsPath()
        {
            return CombinePath(StorePowerupTutorialBundle, "stars.object");
        }

        public string GetStorePowerupTutorialConfigPath()
        {
            return CombinePath(StorePowerupTutorialBundle, "config.json");
        }

        /// <summary>
        /// Resolves inside the map tutorial bundle, not a bundle of its own.
        /// </summary>
        public string GetBoostWidgetExpiredTooltipPath()
        {
            return CombinePath(MapTutorialBundleId, "daub_alert_tooltip.object");
        }

        /// <summary>
        /// Plain string concatenation with no normalisation. For example, the tips bundle and
        /// "scene.object" give "dynamic/features/ftue/tips/scene.object". A trailing slash on the
        /// bundle id would produce a double slash.
        /// </summary>
        private static string CombinePath(string bundleId, string objectName)
        {
            return bundleId + "/" + objectName;
        }
    }
}
