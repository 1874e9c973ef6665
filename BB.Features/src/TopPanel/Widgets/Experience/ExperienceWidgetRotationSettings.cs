/*
 * Reports whether the stars/experience rotation is active by asking the feature flags facade for
 * one fixed flag key; the answer is fetched on every read of IsFeatureActive and is not cached.
 */
using BB.Features.FeatureFlags;
using BB.Features.FeatureSettings;

namespace BB.Features.TopPanel.Widgets.Experience
{
    public class ExperienceWidgetRotationSettings : IExperienceWidgetRotationSettings, IFeatureSettings
    {
        private readonly IFeatureFlagsFacade _featureFlagsFacade;
        private const string StarsXpRotation = "stars_xp_rotation_enabled";

        public ExperienceWidgetRotationSettings(IFeatureFlagsFacade featureFlagsFacade)
        {
            _featureFlagsFacade = featureFlagsFacade;
        }
        
        public bool IsFeatureActive => _featureFlagsFacade.IsFeatureEnabled(StarsXpRotation);
    }
}
