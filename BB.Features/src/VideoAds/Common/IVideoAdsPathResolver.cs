/*
 * Declares the asset paths for the video ads views, some keyed by asset name.
 */
namespace BB.Features.VideoAds.Common
{
    public interface IVideoAdsPathResolver
    {
        string GetCollectRewardPopupPath();
        string GetVideoAdsTileViewPath(string asset);
        string GetVideoAdsTutorialTooltipViewPath(string asset);
    }
}
