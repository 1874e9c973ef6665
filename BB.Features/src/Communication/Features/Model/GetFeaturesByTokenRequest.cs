/*
 * Internal features request keyed by a string token.
 */
namespace BB.Features.Communication.Features.Model
{
    internal class GetFeaturesByTokenRequest: FeaturesRequestBase
    {
        public string token;
    }
}
