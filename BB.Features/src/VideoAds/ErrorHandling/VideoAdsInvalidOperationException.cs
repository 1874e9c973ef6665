/*
 * Message-only AppException for video ads, meant for an invalid operation.
 */
using BB.Features.ErrorHandling.ErrorReporter;
using Core;
using Monosyne.Functional;

#nullable enable
namespace BB.Features.VideoAds.ErrorHandling
{
    public class VideoAdsInvalidOperationException : AppException
    {
        public VideoAdsInvalidOperationException(string message) : base(message)
        { }
    }
}
