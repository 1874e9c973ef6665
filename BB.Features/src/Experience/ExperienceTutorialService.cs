/*
 * Decides whether the new experience icon tutorial should appear, and records that it was shown.
 * The answer is false when the config object is missing or disabled. Once
 * ProcessNewIconTutorialShown has run, the in-memory _tutorialShown flag keeps the answer false
 * for this instance, whatever the config says.
 */
using BB.Features.FeaturedSystem;

namespace BB.Features.Experience
{
  // ReSharper disable once ClassNeverInstantiated.Global
  public class ExperienceTutorialService : IExperienceTutorialService
  {
    private readonly IFeaturedSystemGameConfigs _configs;
    private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
    private bool _tutorialShown;

    public ExperienceTutorialService(
      IFeaturedSystemGameConfigs configs, IFeatureWorkflowProcessor featureWorkflowProcessor)
    {
      _configs = configs;
      _featureWorkflowProcessor = featureWorkflowProcessor;
    }

    public bool ShouldShowNewIconTutorial
    {
      get
      {
        if (_tutorialShown) return false;
        var config = _configs.NewExperienceIconTutorialConfig.Config;
        return config != null && config.enabled;
      }
    }

    public void ProcessNewIconTutorialShown()
    {
      var feature = _configs.NewExperienceIconTutorialConfig.Feature;
      // The impression is reported before the flag is set, so if this call throws, the tutorial
      // still counts as not shown.
      _featureWorkflowProcessor.ProcessImpression(feature.ImpressionModel);
      _tutorialShown = true;
    }
  }
}
