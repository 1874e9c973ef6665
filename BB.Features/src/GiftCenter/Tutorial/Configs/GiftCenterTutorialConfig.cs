/*
 * Decides whether the gift center tutorial should be shown first, and records when it has been
 * shown. ShowTutorialFirst needs an enabled tutorial config and no earlier call to
 * ProcessTutorialShown on this instance. ProcessTutorialShown reports an impression for the
 * tutorial feature through the workflow processor and then sets the shown flag.
 */
using BB.Features.FeaturedSystem;
using BB.Features.GiftCenter.FeaturedSystemConfiguration;

namespace BB.Features.GiftCenter.Tutorial.Configs
{
    public class GiftCenterTutorialConfig : IGiftCenterTutorialConfig
    {
        private readonly IFeaturedSystemGameConfigs _configs;

        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;

        /// <summary>
        /// Kept only in this instance, so a new instance starts with the tutorial not yet shown.
        /// </summary>
        private bool _tutorialShown;

        public GiftCenterTutorialConfig(
            IFeaturedSystemGameConfigs configs,
            IFeatureWorkflowProcessor featureWorkflowProcessor
        )
        {
            _configs = configs;
            _featureWorkflowProcessor = featureWorkflowProcessor;
        }

        public bool ShowTutorialFirst
        {
            get
            {
                FeaturedSystemConfiguration.GiftCenterTutorialConfig config = _configs.GiftCenterTutorial.Config;
                // False when the config is missing, is disabled, or the tutorial was already
                // marked shown.
                return config != null && config.enabled && !_tutorialShown;
            }
        }

        public void ProcessTutorialShown()
        {
            var feature = _configs.GiftCenterTutorial.Feature;
            
            // The impression is processed before the flag is set. If ProcessImpression throws, the
            // tutorial still counts as not shown.
            _featureWorkflowProcessor.ProcessImpression(
                feature.ImpressionModel
            );
            _tutorialShown = true;
        }
    }
}
