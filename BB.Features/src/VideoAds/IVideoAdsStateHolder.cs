/*
 * Sets a video-ad-showing state through a returned IDisposable and lets callers await,
 * cancellably, until the ad is shown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.VideoAds
{
    public interface IVideoAdsStateHolder
    {
        Task WaitTillVideoAdIsShownAsync(CancellationToken token);

        IDisposable SetStateVideoAdIsShowing();
    }
}
