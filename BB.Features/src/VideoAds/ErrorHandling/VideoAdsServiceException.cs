/*
 * Video ads AppException that carries a message together with the inner exception it wraps.
 */
using System;
using BB.Features.ErrorHandling.ErrorReporter;
using Core;
using Monosyne.Functional;

#nullable enable
namespace BB.Features.VideoAds.ErrorHandling
{
    public class VideoAdsServiceException : AppException
    {
        public VideoAdsServiceException(string message, Exception inner) : base(message, inner)
        { }
    }
}
