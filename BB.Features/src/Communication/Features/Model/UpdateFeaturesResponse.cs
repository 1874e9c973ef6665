/*
 * Features response that also lists the ids of expired features.
 */
namespace BB.Features.Communication.Features.Model
{
    public class UpdateFeaturesResponse: FeaturesResponseBase
    {
        public ulong[] expiredFeatureIds;
    }

}
