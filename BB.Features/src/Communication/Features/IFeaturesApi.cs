/*
 * Featured system calls. They fetch features by event trigger or by token; report impressions,
 * component actions and closes together with instrumentation data; and check held features for
 * expiry or updates.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Features.Model;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Communication.Features
{
    public interface IFeaturesApi
    {
        Task<GetByEventIdResponse> GetByEventIdAsync(EventTrigger trigger);
        Task<GetFeaturesByTokenResponse> GetFeaturesByTokenAsync(string token);
        Task<ImpressionResponse> ImpressionAsync(ImpressionModel impressionModel);
        /// <summary>
        /// An action is keyed by a ulong component id, while CloseAsync takes a ulong feature id.
        /// </summary>
        Task<ActionResponse> ActionAsync(ulong componentId, InstrumentationModel instrumentationModel);
        Task<CloseResponse> CloseAsync(ulong featureId, InstrumentationModel instrumentationModel);
        /// <summary>
        /// Takes the ids of the features already held and returns an ExpiredFeaturesResponse.
        /// </summary>
        Task<ExpiredFeaturesResponse> CheckFeaturesExpirationAsync(ulong[] existingFeaturesIds);
        Task<UpdateFeaturesResponse> CheckFeaturesUpdateAsync(UpdateFeatureRequestDto[] checkedFeatures);
    }
}
