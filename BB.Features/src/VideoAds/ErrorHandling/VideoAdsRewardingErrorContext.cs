/*
 * Error context for video ads rewarding errors, keyed by ad view id. The rewarding controllers and
 * historical-messages command attach it to every rewarding error they report.
 */
using BB.Features.ErrorHandling.ErrorReporter;

#nullable enable
namespace BB.Features.VideoAds.ErrorHandling
{
    public class VideoAdsRewardingErrorContext : ErrorContextBase
    {
        public readonly string viewId;

        public VideoAdsRewardingErrorContext(string viewId)
        {
            this.viewId = viewId;
        }

        public override DomainCode DomainCode => DomainCode.VideoAds;

        public override string DomainMessage => "VideoAds rewarding error.";
    }
}
