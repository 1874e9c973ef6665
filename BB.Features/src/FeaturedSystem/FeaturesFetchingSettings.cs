/*
 * Reads, once at construction, the feature ids and event triggers that FeaturesFetcher excludes
 * from its default queries; this instance does not pick up later config changes.
 */
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using DynamicConfig;

namespace BB.Features.FeaturedSystem
{
    internal class FeaturesFetchingSettings : IFeaturesFetchingSettings
    {
        public FeaturesFetchingSettings(IDynamicConfig dynamicConfig)
        {
            IgnoredFeatureIds = dynamicConfig.GetArrayOf<ulong>("featured_system:ignore_features:ids");
            IgnoredFeatureTriggers = dynamicConfig.GetArrayOf<EventTrigger>("featured_system:ignore_features:events");
        }

        #region Implementation of IFeaturesFetchingSettings

        public ulong[] IgnoredFeatureIds { get; }

        public EventTrigger[] IgnoredFeatureTriggers { get; }

        #endregion
    }
}
