/*
 * Helpers that turn lists of FeatureDto into FeatureModel arrays through an IFeatureFactory. They
 * differ in how they treat a null or empty list and a failing conversion.
 */
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;
using Core.Utils;
using System.Collections.Generic;
using XLog;

namespace BB.Features.Common.Extension
{
    public static class FeatureFactoryExtensions
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(FeatureFactoryExtensions));

        public static FeatureModel[] CreateMany(this IFeatureFactory featureFactory,
            IReadOnlyList<FeatureDto> features)
        {
            // Null or empty input yields the shared empty array. Otherwise any exception from
            // Create propagates and no partial array is returned.
            if (features.IsNullOrEmpty())
            {
                return Array<FeatureModel>.Empty;
            }

            return features.SelectArray(featureFactory.Create);
        }

        public static FeatureModel[] CreateManySafe(this IFeatureFactory featureFactory,
            IReadOnlyList<FeatureDto> featureDtos)
        {
            if (featureDtos.IsNullOrEmpty())
            {
                return Array<FeatureModel>.Empty;
            }

            var featureList = new List<FeatureModel>();
            foreach (var featureDto in featureDtos)
            {
                // Only FeaturedSystemException is caught: that DTO is logged by feature_id and
                // skipped, so the result can be shorter than the input. Any other exception still
                // propagates.
                try
                {
                    featureList.Add(featureFactory.Create(featureDto));
                }
                catch (FeaturedSystemException exception)
                {
                    Log.Warn($"Failed to collect feature[{featureDto.feature_id}]", exception);
                }
            }

            return featureList.ToArray(featureList.Count);
        }

        public static FeatureModel CreateSafe(this IFeatureFactory featureFactory, FeatureDto feature)
        {
            // Only null is handled here; exceptions from Create are not caught.
            return feature == null ? null : featureFactory.Create(feature);
        }
    }
}
