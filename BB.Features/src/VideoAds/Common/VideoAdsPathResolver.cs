/*
 * Builds the video ads asset paths: the reward popup path is fixed, and tile and tooltip paths put
 * the asset name in as a folder, so "gold" gives .../tiles/gold/tile.object.
 */
namespace BB.Features.VideoAds.Common
{
    internal class VideoAdsPathResolver : IVideoAdsPathResolver
    {
        public string GetCollectRewardPopupPath()
        {
            return "dynamic/features/advertisement/collect_rewards_animations/rewards_animation.object";
        }

        public string GetVideoAdsTileViewPath(string asset)
        {
            return $"dynamic/features/store/video_ads/tiles/{asset}/tile.object";
        }

        public string GetVideoAdsTutorialTooltipViewPath(string asset)
        {
            return $"dynamic/features/store/video_ads/tiles/{asset}/tile_tooltip.object";
        }
    }
}
