/*
 * Error context for a failed ad show. It stores the SDK error as a string and the provider name.
 * Only the error is added to the domain message, as ":show_error_" plus the error.
 */
using Telrania.AdManagement;
using static BB.Features.VideoAds.SdkProxy.VideoAdsSdkExtensions;

namespace BB.Features.VideoAds.ErrorHandling
{
    public class VideoAdsShowErrorContext : VideoAdsErrorContext
    {
        public readonly string error;

        public readonly string providerName;

        public override string DomainMessage => base.DomainMessage + ":show_error_" + error;

        public VideoAdsShowErrorContext(string placement, AdError error, string providerName) : base(placement)
        {
            this.error = error.ToStringError();
            this.providerName = providerName;
        }
    }
}
