/*
 * Base for feature responses. Enumerate returns features, or an empty sequence when the field is
 * null. GetFeaturesByToken, Impression, RequestFeature and UpdateFeatures responses share this
 * behavior.
 */
namespace BB.Features.Communication.Features.Model
{
    public class FeaturesResponseBase: IDataEnumerator<FeaturedSystem.Dto.FeatureDto>
    {
        public FeaturedSystem.Dto.FeatureDto[] features;

        public System.Collections.Generic.IEnumerable<FeaturedSystem.Dto.FeatureDto> Enumerate()
        {
            return features ?? System.Linq.Enumerable.Empty<FeaturedSystem.Dto.FeatureDto>();
        }
    }
}
