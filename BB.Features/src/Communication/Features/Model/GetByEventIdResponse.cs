/*
 * Holds features but does not derive from FeaturesResponseBase, so it has no Enumerate.
 */
namespace BB.Features.Communication.Features.Model
{
    public class GetByEventIdResponse
    {
        public FeaturedSystem.Dto.FeatureDto[] features;
    }
}
