/*
 * Reports whether the elite save-up UI flag is on, asking the feature flags facade on every read
 * rather than caching the value.
 */
using BB.Features.FeatureFlags;

namespace BB.Features.SaveUpGame.Common
{
    public class SaveUpSettings : ISaveUpSettings
    {
        internal const string SaveUpEliteUiFeature = "save_up_elite_ui_enabled";
        
        private readonly IFeatureFlagsFacade _featureFlagsFacade;

        public SaveUpSettings(IFeatureFlagsFacade featureFlagsFacade)
        {
            _featureFlagsFacade = featureFlagsFacade;
        }
        
        public bool IsEliteUiEnabled => _featureFlagsFacade.IsFeatureEnabled(SaveUpEliteUiFeature);
    }
}
