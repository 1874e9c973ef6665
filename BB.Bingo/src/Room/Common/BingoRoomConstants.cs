/*
 * Holds the relax-time reward types that the name marks for claiming when the player leaves a
 * room.
 */
using BB.Features.Models.Rewards;

namespace BB.Bingo.Room.Common
{
    public static class BingoRoomConstants
    {
        public static readonly RewardType[] RewardsToClaimOnRoomExit = new[]
        {
            RewardType.RelaxTimeMini, RewardType.RelaxTimeOcean, RewardType.RelaxTimeForest,
            RewardType.RelaxTimeCity, RewardType.RelaxTimeJungle, RewardType.RelaxTimePirate,
        };
    }
}
