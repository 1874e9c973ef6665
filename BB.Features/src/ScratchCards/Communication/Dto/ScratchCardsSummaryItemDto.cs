/*
 * Data transfer shapes for scratch cards. The first is a summary with entities, rewards for
 * display and promo rewards. The second is a timer with a type and an end value. The third holds
 * current and final widget rewards.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.ScratchCards.Communication.Dto
{
    internal class ScratchCardsSummaryItemDto
    {
        public ScratchCardsCardEntityDto[] entities;
        public RewardDto[]                 rewards_view;
        public PromoRewardsDto             rewards;
    }
    
    public class ScratchCardsTimerDto
    {
        /// <summary>
        /// Both fields are raw numbers, and this class does not interpret them.
        /// </summary>
        public int  type;
        public long date_end;
    }

    public class ScratchCardsWidgetRewardsDto
    {
        public RewardDto[] current_rewards;
        public RewardDto[] final_rewards;
    }
}
