/*
 * Wraps failures of video ads server calls. It derives from Exception, not PamException, so
 * handlers catching PamException miss it.
 */
using System;

namespace Telrania.AdManagement
{
    public class VideoAdsServiceApiException : Exception
    {
        public VideoAdsServiceApiException()
        {
        }

        public VideoAdsServiceApiException(string message) : base(message)
        {
        }

        public VideoAdsServiceApiException(string message, Exception inner) : base(message, inner)
        {
        }

    }
}
