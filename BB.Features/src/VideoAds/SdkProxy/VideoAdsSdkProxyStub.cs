/*
 * Implements the SDK proxy with no SDK behind it, and every call completes at once. It returns no
 * placements and reports no ad as loaded. It wraps the given placement in an ad model with an
 * empty provider name and returns a show result built with false. Cancellation tokens are ignored.
 */
using System.Threading;
using System.Threading.Tasks;

using BB.Features.VideoAds.Models;

namespace BB.Features.VideoAds.SdkProxy
{
    public class VideoAdsSdkProxyStub : IVideoAdsSdkProxy
    {
        public Task InitializeAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public Task<VideoAdsPlacementModel[]> GetPlacementsAsync(string[] placements, CancellationToken token)
        {
            return Task.FromResult(new VideoAdsPlacementModel[0]);
        }

        public bool IsVideoAdLoaded(string placementName)
        {
            return false;
        }

        public Task<VideoAdModel> LoadVideoAdAsync(VideoAdsPlacementModel placementModel, CancellationToken token)
        {
            return Task.FromResult(new VideoAdModel(placementModel, string.Empty));
        }

        public Task<ShowVideoAdResultModel> ShowVideoAdAsync(VideoAdModel videoAdModel, CancellationToken token)
        {
            return Task.FromResult(new ShowVideoAdResultModel(false));
        }
    }
}
