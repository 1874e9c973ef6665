/*
 * Server form of the minigame state: tile count, initial progress, timer, item and tier progress,
 * the tiles, and per-tier reward arrays for the tiers and for the mission bar.
 */
using BB.Features.Communication.Authentication.Dto.RoomModules.DiceMeta;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.DiceMetaChallange.Infrastructure.Dtos
{
    internal class DiceMetaMinigameDto
    {
        public int initialProgress;
        public int tilesCount;
        public int timer;
        public DiceMetaItemsProgressDto itemsProgress;
        public TiersProgressDto tiersProgress;
        public DiceTileDto[] tiles;
        public RewardDto[][] tiersRewards;
        public RewardDto[][] tiersRewardsForMissionBar;
    }
}
