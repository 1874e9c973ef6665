/*
 * Entry point for video ads: it exposes feature and preloading switches and a rewarding wait time
 * in milliseconds, checks whether a placement is loaded or ready, and triggers a segmentation
 * update. Its async calls return OperationResult wrappers and take cancellation tokens. The
 * placement model from GetVideoAdPlacementAsync feeds LoadVideoAdAsync, and the resulting
 * VideoAdModel feeds ShowVideoAsync.
 */
using System.Threading;
using System.Threading.Tasks;

using Core;

using BB.Controllers;
using BB.Features.VideoAds.Models;

namespace BB.Features.VideoAds
{
    public interface IVideoAdsFacade
    {
        bool IsFeatureEnabled { get; }

        bool IsPreloadingEnabled { get; }

        int RewardingMessagesWaitingTimeMs { get; }

        bool IsLoaded(string placementName);

        bool IsPlacementReadyToBeShown(VideoAdsPlacementModel placementModel);

        Task<OperationResult<VideoAdsPlacementModel>> GetVideoAdPlacementAsync(string placementName, CancellationToken token);

        Task TriggerFsPlacementsSegmentationUpdateAsync(CancellationToken token);

        Task<OperationResult<VideoAdModel>> LoadVideoAdAsync(VideoAdsPlacementModel placementModel, IViewContext viewContext, CancellationToken token);

        Task<OperationResult<VideoAdModel>> PreloadVideoIfAdIsAvailableAsync(string placementName, IViewContext viewContext, CancellationToken token);

        Task<OperationResult<ShowVideoAdResultModel>> ShowVideoAsync(VideoAdModel videoAdModel, IViewContext viewContext, CancellationToken token);
    }
}
