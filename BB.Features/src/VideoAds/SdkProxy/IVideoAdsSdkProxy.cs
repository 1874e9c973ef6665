/*
 * Proxy over the video ads SDK: it initializes the SDK, looks up placement models by name, checks
 * whether an ad is loaded, loads an ad for a placement and shows a loaded ad. Its async calls take
 * cancellation tokens and, unlike the facade, return raw models without OperationResult wrappers.
 */
using System.Threading;
using System.Threading.Tasks;

using BB.Features.VideoAds.Models;

namespace BB.Features.VideoAds.SdkProxy
{
    public interface IVideoAdsSdkProxy
    {
        Task InitializeAsync(CancellationToken token);

        Task<VideoAdsPlacementModel[]> GetPlacementsAsync(string[] placements, CancellationToken token);

        bool IsVideoAdLoaded(string placementName);

        Task<VideoAdModel> LoadVideoAdAsync(VideoAdsPlacementModel placementModel, CancellationToken token);

        Task<ShowVideoAdResultModel> ShowVideoAdAsync(VideoAdModel videoAdModel, CancellationToken token);
    }
}
