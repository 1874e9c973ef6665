/*
 * Immutable pairing of a video ads placement with the name of its ad provider.
 */
#nullable enable
namespace BB.Features.VideoAds.Models
{
    public class VideoAdModel
    {
        public readonly VideoAdsPlacementModel Placement;

        public readonly string ProviderName;

        public VideoAdModel(VideoAdsPlacementModel placement, string providerName)
        {
            Placement = placement;
            ProviderName = providerName;
        }
    }
}
