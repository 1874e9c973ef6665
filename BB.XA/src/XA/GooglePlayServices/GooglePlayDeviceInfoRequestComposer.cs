/*
 * Fills the device-info request's vendorId from an advertising ID cached by InitializeAsync;
 * InitializeAsync must complete before UpdateAsync, which otherwise throws synchronously instead
 * of returning a faulted task.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Environment;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Common.Model;

namespace BB.XA.GooglePlayServices
{
    class GooglePlayDeviceInfoRequestComposer : IDeviceInfoRequestComposer, IPlatformServiceInitializer
    {
        private readonly GoogleAdvertisingIdService _advertisingIdService;
        private GoogleAdvertisingIdInfo _advertisingIdInfo;

        public GooglePlayDeviceInfoRequestComposer(GoogleAdvertisingIdService advertisingIdService)
        {
            _advertisingIdService = advertisingIdService;
        }

        public Task UpdateAsync(DeviceInfoRequestBase request, CancellationToken c)
        {
            if (_advertisingIdInfo != null)
            {
                // A limited-tracking user, or an empty result from a failed lookup, leaves
                // vendorId null.
                request.deviceInfo.vendorId = _advertisingIdInfo.IsLimitAdTrackingEnabled ? null : _advertisingIdInfo.Id;
            }
            else
            {
                throw new System.InvalidOperationException(nameof(GooglePlayDeviceInfoRequestComposer) + " must be initialized first");
            }
            return Task.CompletedTask;
        }

        public async Task InitializeAsync()
        {
            // Fetched once here; later UpdateAsync calls reuse this cached value and do not query
            // again.
            _advertisingIdInfo = await _advertisingIdService.GetAdvertisingIdInfoAsync();
        }
    }
}
