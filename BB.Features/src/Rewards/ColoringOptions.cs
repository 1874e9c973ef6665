/*
 * Copies a coloring reward's amount and coloring theme id into a flat object.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public class ColoringOptions
    {
        public long Amount;
        public int ThemeId;

        /// <summary>
        /// Reads Options.Coloring directly, so it expects a reward whose Options.Coloring is set.
        /// </summary>
        public static ColoringOptions CreateFromReward(RewardModel rewardModel) => new ColoringOptions
        {
            Amount = rewardModel.Amount,
            ThemeId = rewardModel.Options.Coloring.ThemeId
        };
    }
}
