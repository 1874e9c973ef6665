/*
 * Flattens a blast reward into its amount, theme id and item type for the code that builds blast
 * reward visuals.
 */
using BB.Features.Blast.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public class BlastOptions
    {
        public long Amount;
        public int ThemeId;
        public BlastItemType ItemType;

        /// <summary>
        /// Reads Options.Blast directly, so it expects a reward whose Options.Blast is set.
        /// </summary>
        public static BlastOptions CreateFromReward(RewardModel rewardModel) => new BlastOptions
        {
            Amount = rewardModel.Amount,
            ThemeId = rewardModel.Options.Blast.ThemeId,
            ItemType = rewardModel.Options.Blast.ItemType,
        };
    }
}
