/*
 * Message-only AppException for video ads, meant for invalid data received.
 */
using BB.Features.ErrorHandling.ErrorReporter;
using Core;
using Monosyne.Functional;

#nullable enable
namespace BB.Features.VideoAds.ErrorHandling
{
    public class VideoAdsInvalidDataReceivedException : AppException
    {
        public VideoAdsInvalidDataReceivedException(string message) : base(message)
        { }
    }
}
