/*
 * Bundles the feature with the switches a feature controller reads. One switch decides whether
 * OnStart reports an impression, another whether bound actions notify the server; the bundle also
 * holds optional custom action handlers.
 */
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem.Controller
{
    public class FeatureControllerParameters
    {
        public readonly FeatureModel Feature;

        public readonly bool ShouldProcessImpression;

        public readonly bool EnableActionServerNotification;

        /// <summary>
        /// The constructor does not set this, so it stays null unless assigned later; DecorateAsync
        /// passes it to the binder parameters as it is.
        /// </summary>
        public IComponentActionHandler[] CustomHandlers;

        /// <summary>
        /// Both switches default to true, so new FeatureControllerParameters(feature) reports
        /// impressions and enables server notification.
        /// </summary>
        public FeatureControllerParameters(
            FeatureModel feature,
            bool shouldProcessImpression = true,
            bool enableActionServerNotification = true)
        {
            Feature = feature;
            EnableActionServerNotification = enableActionServerNotification;
            ShouldProcessImpression = shouldProcessImpression;
        }
    }
}
