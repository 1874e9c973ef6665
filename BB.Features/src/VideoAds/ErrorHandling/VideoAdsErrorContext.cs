/*
 * Error context for video ads errors: it carries a placements string under the VideoAds domain
 * code with the "video_ads" domain message.
 */
using BB.Features.ErrorHandling.ErrorReporter;

#nullable enable
namespace BB.Features.VideoAds.ErrorHandling
{
    public class VideoAdsErrorContext : ErrorContextBase
    {
        public readonly string placements;

        public VideoAdsErrorContext(string placements)
        {
            this.placements = placements;
        }

        public override DomainCode DomainCode => DomainCode.VideoAds;

        public override string DomainMessage => "video_ads";
    }
}
