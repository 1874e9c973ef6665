/*
 * Decorates a video ads SDK proxy so that a second load or show for a placement name is rejected
 * while an earlier one for that name has not finished. Loads and shows are tracked in separate
 * sets, so a show can run while a load for the same placement is pending. Both sets are guarded by
 * one lock. Initialize, placement lookup and the loaded check pass through unchanged.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.VideoAds.ErrorHandling;
using BB.Features.VideoAds.Models;

namespace BB.Features.VideoAds.SdkProxy
{
    internal sealed class VideoAdsSdkProxyMultipleCallsValidatorDecorator : IVideoAdsSdkProxy
    {
        private readonly IVideoAdsSdkProxy _videoAdsSdkProxy;
        /// <summary>
        /// Names of placements that have a load in progress. A name is added before the inner call
        /// starts and removed when it ends.
        /// </summary>
        private readonly HashSet<string> _incompleteLoadRequests = new HashSet<string>();
        private readonly HashSet<string> _incompleteShowRequests = new HashSet<string>();
        private readonly object _syncObj;

        public VideoAdsSdkProxyMultipleCallsValidatorDecorator(IVideoAdsSdkProxy videoAdsSdkProxy)
        {
            _videoAdsSdkProxy = videoAdsSdkProxy;
            _syncObj = new object();
        }

        public Task InitializeAsync(CancellationToken token)
        {
            return _videoAdsSdkProxy.InitializeAsync(token);
        }

        public Task<VideoAdsPlacementModel[]> GetPlacementsAsync(string[] placements, CancellationToken token)
        {
            return _videoAdsSdkProxy.GetPlacementsAsync(placements, token);
        }

        public bool IsVideoAdLoaded(string placementName)
        {
            return _videoAdsSdkProxy.IsVideoAdLoaded(placementName);
        }

        public async Task<VideoAdModel> LoadVideoAdAsync(VideoAdsPlacementModel placementModel, CancellationToken token)
        {
            string placementName = placementModel.Name;
            // added makes sure the finally block removes only an entry this call inserted, so a
            // rejected duplicate cannot clear the entry of the call that is still running.
            bool added = false;
            try
            {
                lock (_syncObj)
                {
                    if (_incompleteLoadRequests.Contains(placementName))
                    {
                        // Because the method is async, this exception is reported through the
                        // returned task rather than thrown to the caller directly.
                        throw new VideoAdsInvalidOperationException("There is already an incomplete load video request for the placement " + placementName + ".");
                    }

                    _incompleteLoadRequests.Add(placementName);
                    added = true;
                }

                // The await happens outside the lock, because a lock cannot be held across an
                // await.
                return await _videoAdsSdkProxy.LoadVideoAdAsync(placementModel, token);
            }
            finally
            {
                if (added)
                {
                    lock (_syncObj)
                    {
                        // Removal runs on success, failure and cancellation alike. If loads A1 and
                        // A2 both target "x", A2 is rejected, and a later A3 is accepted once A1
                        // has finished.
                        _incompleteLoadRequests.Remove(placementName);
                    }
                }
            }
        }

        public async Task<ShowVideoAdResultModel> ShowVideoAdAsync(VideoAdModel videoAdModel, CancellationToken token)
        {
            // Shows are keyed by the name of the ad model's placement.
            string placementName = videoAdModel.Placement.Name;
            bool added = false;
            try
            {
                lock (_syncObj)
                {
                    if (_incompleteShowRequests.Contains(placementName))
                    {
                        throw new VideoAdsInvalidOperationException("There is already an incomplete show video request for the placement " + placementName + ".");
                    }

                    _incompleteShowRequests.Add(placementName);
                    added = true;
                }

                return await _videoAdsSdkProxy.ShowVideoAdAsync(videoAdModel, token);
            }
            finally
            {
                if (added)
                {
                    lock (_syncObj)
                    {
                        // Removal runs on success, failure and cancellation alike, which lets the
                        // next show for this placement proceed.
                        _incompleteShowRequests.Remove(placementName);
                    }
                }
            }
        }
    }
}
