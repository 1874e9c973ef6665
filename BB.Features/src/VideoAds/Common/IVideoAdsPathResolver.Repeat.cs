/*
 * Internal resolver of string paths for the collect reward popup and the per-asset tile and
 * tutorial tooltip views.
 */
namespace BB.Features.VideoAds.Common
{
    internal interface IVideoAdsPathResolver
    {
        string GetCollectRewardPopupPath();
        string GetVideoAdsTileViewPath(string asset);
        string GetVideoAdsTutorialTooltipViewPath(string asset);
    }
}
