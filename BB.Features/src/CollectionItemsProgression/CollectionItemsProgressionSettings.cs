/*
 * Reports whether collection items progression is on. The value is read once from the
 * map_project_enabled feature flag when the object is built, so later flag changes are not seen.
 */
using BB.Features.FeatureFlags;

namespace BB.Features.CollectionItemsProgression
{
    public class CollectionItemsProgressionSettings : ICollectionItemsProgressionSettings
    {
        const string MapProjectFeature = "map_project_enabled";

        public CollectionItemsProgressionSettings(
            IFeatureFlagsFacade featureFlagsFacade)
        {
            Enabled = featureFlagsFacade.IsFeatureEnabled(MapProjectFeature);
        }

        public bool Enabled { get; }
    }
}
