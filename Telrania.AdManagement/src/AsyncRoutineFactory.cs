/*
 * Builds load and show routines around the shared platform SDK and listener, so every routine
 * subscribes to the same listener and filters its events by placement.
 */
using System.Threading;
using Telrania.AdManagement.VideoAdsService;

namespace Telrania.AdManagement
{
    internal class AsyncRoutineFactory
    {
        private readonly IPamSdk _platformSdk;
        private readonly EventfulAdsListener _adsListener;
        /// <summary>
        /// Left null until CrossPlatformPamSdk.EnableInfraVideoAdsSupport sets it; show routines
        /// created before then get null and skip all view server calls.
        /// </summary>
        internal IVideoAdsServiceApi VideoAdsServiceApi;

        internal AsyncRoutineFactory(IPamSdk platformSdk, EventfulAdsListener adsListener)
        {
            _platformSdk = platformSdk;
            _adsListener = adsListener;
        }

        internal ShowRewardedVideoRoutine CreateShowRewardedVideoRoutine(string placementName, CancellationToken cancellationToken)
        {
            return new ShowRewardedVideoRoutine(placementName, cancellationToken, _platformSdk, _adsListener, VideoAdsServiceApi);
        }

        internal LoadRoutine CreateLoadRoutine(string placementName, AdType adType, CancellationToken cancellationToken)
        {
            return new LoadRoutine(placementName, adType, cancellationToken, _platformSdk, _adsListener);
        }
    }
}
