/*
 * Read-only pair of a reward event and a reward type.
 */
using BB.Features.Models.Rewards;

namespace BB.Slots.Common.Data
{
    public class SlotRewardCondition
    {
        public readonly RewardEvent Event;
        public readonly RewardType Type;

        public SlotRewardCondition(RewardEvent @event, RewardType type)
        {
            Event = @event;
            Type = type;
        }
    }
}
