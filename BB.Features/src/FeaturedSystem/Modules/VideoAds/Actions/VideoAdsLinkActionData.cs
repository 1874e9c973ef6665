/*
 * Link action data that carries the ad placement found during preloading to the navigation
 * handler.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.VideoAds.Models;

namespace BB.Features.FeaturedSystem.Modules.VideoAds.Actions
{
    public class VideoAdsLinkActionData : LinkActionData
    {
        public VideoAdsPlacementModel PreloadedPlacementModel;
    }
}
