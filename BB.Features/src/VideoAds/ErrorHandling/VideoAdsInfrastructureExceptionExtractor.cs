/*
 * Never extracts anything: for any input it sets the output to null and returns false.
 */
using Core;
using Telrania.AdManagement;

namespace BB.Features.VideoAds.ErrorHandling
{
    internal class VideoAdsInfrastructureExceptionExtractor : IVideoAdsInfrastructureExceptionExtractor
    {
        public bool TryExtractInfrastructureException(VideoAdsServiceApiException serviceApiException, out AppException infrastructureException)
        {
            infrastructureException = null;
            return false;
        }
    }
}
