/*
 * Outcome of decorating a feature model, shown as three flags: completed with a model, feature
 * fetch failed, or decorate operation failed.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem
{
    public class DecorateFeatureModelResult
    {
        public readonly bool IsCompleted;
        public readonly bool FeatureFetchFailed;
        public readonly bool DecorateOperationFailed;

        public readonly FeatureModel FeatureModel;

        /// <summary>
        /// The flags are derived rather than passed in, and exactly one of them is true for each
        /// factory. A non-null model means completed. AsCompleted with a null model reports a
        /// decorate failure.
        /// </summary>
        private DecorateFeatureModelResult(FeatureModel featureModel, bool featureFetchFailed=false)
        {
            FeatureModel = featureModel;
            IsCompleted = FeatureModel != null;
            FeatureFetchFailed = featureFetchFailed;
            // Any result that is neither completed nor a fetch failure reports a decorate failure.
            DecorateOperationFailed = !IsCompleted && !FeatureFetchFailed;
        }

        public static DecorateFeatureModelResult AsCompleted(FeatureModel featureModel)
        {
            return new DecorateFeatureModelResult(featureModel);
        }

        public static DecorateFeatureModelResult AsFeatureFetchFailed()
        {
            return new DecorateFeatureModelResult(null, true);
        }
        
        public static DecorateFeatureModelResult AsDecorateOperationFailed()
        {
            return new DecorateFeatureModelResult(null);
        }
    }
}
