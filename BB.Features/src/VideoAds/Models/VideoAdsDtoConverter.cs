/*
 * Converts a placements DTO into an array of placement models. A null DTO gives null. Each
 * placement gets its status mapped from a fixed set of strings, an expiration time computed from
 * now, and a converted reward. Any placement with an invalid reward or an unknown status throws,
 * so the whole conversion fails rather than returning a partial array.
 */
using System;
using System.Linq;
using BB.Features.VideoAds.ErrorHandling;
using Telrania.AdManagement.VideoAdsService.Data.Model;
using XLog;

namespace BB.Features.VideoAds.Models
{
    internal static class VideoAdsDtoConverter
    {
        private static readonly Logger Log = VideoAdsFeature.GetLogger(nameof(VideoAdsDtoConverter));

        public static VideoAdsPlacementModel[] ConvertPlacements(PlacementsDto placementsDto)
        {
            // ToArray forces every conversion to run here, so an exception from any placement
            // comes out of this call.
            return placementsDto?.placements.Select(Convert)
                                .ToArray();
        }

        private static VideoAdsPlacementModel Convert(PlacementDto placementDto)
        {
            string placementName = placementDto.type;
            VideoAdsPlacementStatus placementStatus = ConvertStatus(placementDto.status);
            // Uses the local clock. With activeInSec 90 converted at 12:00:00, the placement
            // expires at 12:01:30.
            DateTime expirationTime = DateTime.Now + TimeSpan.FromSeconds(placementDto.activeInSec);
            if (!VideoAdPlacementRewardConverter.TryConvert(placementDto.reward, out var rewardModel))
            {
                throw new VideoAdsInvalidDataReceivedException("Received placement with invalid reward. Placement: " + placementName + ".");
            }

            return new VideoAdsPlacementModel(placementName, placementStatus, expirationTime, rewardModel);
        }

        private static VideoAdsPlacementStatus ConvertStatus(string placementStatus)
        {
            switch (placementStatus)
            {
                case "ACTIVE":
                    return VideoAdsPlacementStatus.Active;
                case "COOLDOWN":
                    return VideoAdsPlacementStatus.Cooldown;
                case "VIEWING":
                    return VideoAdsPlacementStatus.Viewing;
                case "CAP_REACHED":
                    return VideoAdsPlacementStatus.CapReached;
                default:
                    // The match is exact and case-sensitive, so "active", null or any other string
                    // throws.
                    throw new ArgumentOutOfRangeException(nameof(placementStatus), placementStatus);
            }
        }
    }
}
