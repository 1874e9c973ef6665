/*
 * Wire shape of one progressive jackpot update, with current and previous values, time to the next
 * update, and reward type.
 */
using BB.Features.Models.Rewards;

namespace BB.Slots.Common.Networking.Dto.Jackpots
{
    public class ProgressiveJackpotUpdateDto
    {
        public int id;
        public float current;
        public float previousValue;
        public int timeToNextUpdate;
        public RewardType rewardTypeId;
    }
}
