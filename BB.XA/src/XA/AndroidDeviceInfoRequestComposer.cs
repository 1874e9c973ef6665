/*
 * Fills the device section of an outgoing request with the Android ID, manufacturer, model, SDK
 * level, display density and MAC address, reusing AndroidDeviceInfo for the ID and address. All
 * the work is synchronous, so it returns an already completed task and never checks the
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Util;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Common.Model;
using SecureStorage.Core;

namespace BB.XA
{
    public class AndroidDeviceInfoRequestComposer : IDeviceInfoRequestComposer
    {
        private readonly Activity _context;
        private readonly AndroidDeviceInfo _deviceInfo;

        public AndroidDeviceInfoRequestComposer(Activity context, AndroidDeviceInfo deviceInfo)
        {
            _context = context;
            _deviceInfo = deviceInfo;
        }

        public Task UpdateAsync(DeviceInfoRequestBase request, CancellationToken token)
        {
            request.deviceInfo.androidId = _deviceInfo.DeviceUniqueIdentifier;
            request.deviceInfo.manufacturer = Build.Manufacturer;
            request.deviceInfo.model = Build.Model;
            // The SdkInt enum is cast to its numeric API level.
            request.deviceInfo.versionSDK = (int)Build.VERSION.SdkInt;

            var dm = new DisplayMetrics();
            _context.WindowManager.DefaultDisplay.GetMetrics(dm);
            // DensityDpi is the generalized density bucket, not the physical Xdpi or Ydpi that
            // AndroidDeviceInfo reports.
            request.deviceInfo.displayDpi = (int) dm.DensityDpi;

            request.deviceInfo.macAddress = _deviceInfo.GetMacAddress();

            return Task.CompletedTask;
        }
    }
}
