/*
 * Client-side state of the dice meta minigame. Tile count, expiry time and tier progress are fixed
 * at construction. Map progress, item progress and the latest throw's steps, dice, rewards, tier
 * change and dice change are settable afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.DiceMetaChallange.Infrastructure.Models
{
    internal class DiceMetaMinigameModel
    {
        public readonly List<DiceTileModel> Tiles = new List<DiceTileModel>();
        
        public readonly int TilesCount;

        public DiceMetaMinigameModel(
            int tilesCount,
            int mapProgress,
            int timer,
            TiersProgressModel tiersProgress,
            DiceMetaItemsProgressModel itemsProgressModel)
        {
            TilesCount = tilesCount;
            MapProgress = mapProgress;
            TiersProgress = tiersProgress;
            ItemsProgressModel = itemsProgressModel;
            // The timer argument is stored unchanged as the expiry unix time, with no conversion.
            FeatureExpitarionUnixTime = timer;
        }

        public IReadOnlyList<PinStepModel> Steps { get; set; }
        public IReadOnlyList<RewardModel> ProcessedTierRewards { get; set; }
        public IReadOnlyList<RewardModel> ProcessedRewards { get; set; }
        public IReadOnlyList<int> ThrownDices { get; set; }
        public bool TierChanged { get; set; }
        public int MapProgress { get; set; }
        public readonly TiersProgressModel TiersProgress;
        public DiceMetaItemsProgressModel ItemsProgressModel { get; set; }
        public RewardModel[][] TierRewards;
        public RewardModel[][] TiersRewardsForMissionBar;
        public readonly int FeatureExpitarionUnixTime;

        public int DiceChange { get; set; }

        /// <summary>
        /// Becomes true once the current tier number reaches 5.
        /// </summary>
        public bool LastPrimaryMissionCompleted =>
            TiersProgress.CurrentTierNumber >= 5;

        /// <summary>
        /// Finds the first step on the given tile and returns the forward distance to the next
        /// step's tile, wrapping around the board. Example: with 20 tiles, tile 18 and a next step
        /// on tile 3, (20 + 3 - 18) % 20 = 5. If the tile is absent, FindIndex gives -1 and the
        /// first step is read instead. If the tile is on the last step, the index runs past the end
        /// and throws.
        /// </summary>
        public int GetDiceValue(int tileModelTileIndex)
        {
            int currentTilePointIndex = Steps.ToList()
                .FindIndex(i => i.TileIndex == tileModelTileIndex);
            int tilesCount = TilesCount;
            int nextPointIndex = Steps[currentTilePointIndex + 1].TileIndex;
            return (tilesCount + nextPointIndex - tileModelTileIndex) %
                   tilesCount;
        }
    }
}
