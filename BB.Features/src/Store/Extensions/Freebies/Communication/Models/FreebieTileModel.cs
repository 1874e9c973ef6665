/*
 * Store tile model for a freebie tile. The constructor always sets Type to TileType.FreebieTile.
 * It carries the tile asset name, the reward promised before collecting, and the context map.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.Store.Models;
using BB.Features.Store.Tiles.Basis;

namespace BB.Features.Store.Extensions.Freebies.Communication.Models
{
    public class FreebieTileModel : TileModel
    {
        public readonly string TileAsset;
        public readonly RewardModel PromisedReward;
        public readonly IReadOnlyDictionary<string, string> Context;
        /// <summary>
        /// The only mutable field. The constructor fills it from the nextCollectTime argument.
        /// </summary>
        public DateTime ExpirationTime;

        public FreebieTileModel(string id, string tileAsset, RewardModel promisedReward,
            IReadOnlyDictionary<string, string> context, DateTime nextCollectTime)
        {
            Id = id;
            TileAsset = tileAsset;
            PromisedReward = promisedReward;
            Context = context;
            ExpirationTime = nextCollectTime;
            Type = TileType.FreebieTile;
        }
    }
}
