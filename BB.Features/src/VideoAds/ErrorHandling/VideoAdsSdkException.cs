/*
 * App exception that keeps the SDK's AdError alongside the message and the inner exception.
 */
using System;
using Core;
using Telrania.AdManagement;

namespace BB.Features.VideoAds.ErrorHandling
{
    public class VideoAdsSdkException : AppException
    {
        public readonly AdError AdError;

        public VideoAdsSdkException(string message, Exception inner, AdError adError) : base(message, inner)
        {
            AdError = adError;
        }
    }
}
