/*
 * Initialize and LockUpdate both return IDisposable handles. Updates are requested through
 * RequestUpdate, and placement data is fetched asynchronously by placement name.
 */
using BB.Features.VideoAds.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.Extensions.VideoAds
{
    public interface IStoreVideoAdsUpdateService
    {
        IDisposable Initialize(CancellationToken token);
        void RequestUpdate();
        Task<VideoAdsPlacementModel> GetPlacementDataAsync(string placementName);
        IDisposable LockUpdate();
    }
}
