/*
 * Sends the start-playing instrumentation for a placement and a tutorial impression for a
 * placement name, each awaited.
 */
using System.Threading.Tasks;

namespace BB.Features.VideoAds.Communication
{
    public interface IVideoAdsApi
    {
        Task SendStartPlayingVideoAdsInstrumentationAsync(string placement);
        Task SendTutorialImpressionAsync(string placementName);
    }
}
