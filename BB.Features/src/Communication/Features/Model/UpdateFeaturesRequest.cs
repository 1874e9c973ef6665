/*
 * Authenticated batch of feature updates, one UpdateFeatureRequestDto per feature.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Features.Model
{
    public class UpdateFeaturesRequest : AuthenticatedRequestBase
    {
        public UpdateFeatureRequestDto[] features;
    }
}
