/*
 * Declares one synchronous, argument-free Initialize call for video ads.
 */
namespace BB.Features.VideoAds
{
    public interface IVideoAdsInitializer
    {
        void Initialize();
    }
}
