/*
 * Holds the data for a video ads tile. Its expiration comes from the placement's cooldown time,
 * and the tutorial is wanted only when the flag is set and that cooldown has passed.
 */
using BB.Features.Common.ExpirationObserver;
using BB.Features.Store.Models;
using BB.Features.Store.Tiles.Basis;
using System;
using BB.Features.VideoAds.Models;

namespace BB.Features.Store.Extensions.VideoAds.Communication.Models
{
    public class VideoAdsTileModel : TileModel, IExpirable
    {
        public readonly string TileAsset;
        public readonly bool ShowTutorial;
        public VideoAdsPlacementModel VideoAdsData;

        public VideoAdsTileModel(string id, string tileAsset, bool showTutorial)
        {
            Id = id;
            TileAsset = tileAsset;
            ShowTutorial = showTutorial;
            Type = TileType.VideoAdsTile;
        }
        
        /// <summary>
        /// With no VideoAdsData the value is DateTime.MinValue, so NeedShowTutorial then depends on
        /// ShowTutorial alone.
        /// </summary>
        public DateTime ExpirationTime => VideoAdsData?.CooldownUntilTime ?? DateTime.MinValue;

        public bool NeedShowTutorial => ShowTutorial && ExpirationTime <= Time.Now;
    }
}
