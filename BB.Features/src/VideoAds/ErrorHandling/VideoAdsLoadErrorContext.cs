/*
 * Error context for a failed ad load. It stores the SDK error as a string and adds ":load_error_"
 * plus that string to the base domain message.
 */
using Telrania.AdManagement;
using static BB.Features.VideoAds.SdkProxy.VideoAdsSdkExtensions;

namespace BB.Features.VideoAds.ErrorHandling
{
    public class VideoAdsLoadErrorContext : VideoAdsErrorContext
    {
        public readonly string error;

        public override string DomainMessage => base.DomainMessage + ":load_error_" + error;

        public VideoAdsLoadErrorContext(AdError error, string placement) : base(placement)
        {
this.error = error.ToStringError();
        }
    }
}
