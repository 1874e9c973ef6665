/*
 * Outcome of processing one feature: a success flag plus an optional controller result, which the
 * feature processor checks for inject and interrupt results. The shared Failed and Succeed
 * instances carry no controller result.
 */
using BB.Features.FeaturedSystem.Controller;

namespace BB.Features.FeaturedSystem.Processing
{
    public class ProcessFeatureResult
    {
        public static readonly ProcessFeatureResult Failed = new ProcessFeatureResult(false);
        public static readonly ProcessFeatureResult Succeed = new ProcessFeatureResult(true);

        public readonly bool IsFeatureSuccessfullyProcessed;
        public readonly FeatureControllerResult FeatureControllerResult;

        public ProcessFeatureResult(
            bool isFeatureSuccessfullyProcessed,
            FeatureControllerResult featureControllerResult = null)
        {
            IsFeatureSuccessfullyProcessed = isFeatureSuccessfullyProcessed;
            FeatureControllerResult = featureControllerResult;
        }
    }
}
