/*
 * Declares one registration call keyed by a banner name that returns nothing.
 */
namespace BB.Features.DailyWheel
{
    public interface IDailyWheelRemoteResoucesBundlesContainer
    {
        void RegisterByBannerName(string bannerName);
    }
}
