/*
 * Authenticated request body that sends features, the gcVersion string, an incentive and request
 * ids.
 */
using BB.Features.Communication.Common.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.DeepLinks.Incentives.Api
{
    internal class PostIncentiveRequest : AuthenticatedRequestBase
    {
        public FeatureDto[] features;
        public string gcVersion;
        public string incentive;
        public string[] requestIds;
    }
}
