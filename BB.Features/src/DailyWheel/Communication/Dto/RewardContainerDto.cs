/*
 * Reward container held by a wedge: its type, event, amount and item id, display options and a
 * nested RewardDto array.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.DailyWheel.Communication.Dto
{
    public class RewardContainerDto
    {
        public RewardType type_id;
        public RewardEvent event_id;
        public int amount;
        public int item_id;

        public RewardContainerOptionsDto options;

        public BB.Features.Communication.Rewards.Dto.RewardDto[] rewards;
    }
}
