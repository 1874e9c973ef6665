/*
 * Holds the amount, theme id and item type of a scratch-card reward, copied from a reward model.
 */
namespace BB.Features.Rewards
{
    using ScratchCards.Models;
    using Models.Rewards;

    public class ScratchCardsOptions
    {
        public long Amount;
        public int ThemeId;
        public ScratchCardsItemType ItemType;
        
        /// <summary>
        /// Reads rewardModel.Options.ScratchCards directly, so the reward must carry scratch-card
        /// options.
        /// </summary>
        public static ScratchCardsOptions CreateFromReward(RewardModel rewardModel)
        {
            return new ScratchCardsOptions
            {
                Amount = rewardModel.Amount,
                ThemeId = rewardModel.Options.ScratchCards.ThemeId,
                ItemType = rewardModel.Options.ScratchCards.ItemType
            };
        }
    }
}
