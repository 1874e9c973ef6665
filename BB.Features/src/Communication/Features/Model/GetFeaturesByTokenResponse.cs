/*
 * Adds no fields and relies entirely on FeaturesResponseBase.
 */
namespace BB.Features.Communication.Features.Model
{
    public class GetFeaturesByTokenResponse: FeaturesResponseBase
    {
    }
}
