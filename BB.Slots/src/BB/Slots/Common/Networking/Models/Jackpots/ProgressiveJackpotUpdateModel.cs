/*
 * Holds one jackpot's current and previous values, the time to its next update and its reward
 * type.
 */
using BB.Features.Models.Rewards;

namespace BB.Slots.Common.Networking.Models.Jackpots
{
    public class ProgressiveJackpotUpdateModel
    {
        public int JackpotId;
        public int CurrentValue;
        public int PreviousValue;
        public int TimeToNextUpdate;

        public RewardType RewardTypeId;
    }
}
