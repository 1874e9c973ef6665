/*
 * Follows the Try pattern. It returns true when an AppException can be extracted from a video ads
 * service exception, and that exception is passed back through the out parameter.
 */
using Telrania.AdManagement;
using Core;

namespace BB.Features.VideoAds.ErrorHandling
{
	public interface IVideoAdsInfrastructureExceptionExtractor
	{
		bool TryExtractInfrastructureException(VideoAdsServiceApiException serviceApiException,
			out AppException infrastructureException);
	}
}
