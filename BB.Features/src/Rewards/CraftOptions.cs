/*
 * Copies a reward's amount and the craft theme name and item type, read from the Craft section of
 * the reward's options, into one flat options object.
 */
using BB.Features.Craft.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public class CraftOptions
    {
        public long Amount;
        public string ThemeName;
        public CraftItemType ItemType;

        public static CraftOptions CreateFromReward(RewardModel rewardModel)
        {
            // Options.Craft is read without a check, so the reward must carry a craft section.
            var options = rewardModel.Options.Craft;
            return new CraftOptions
            {
                Amount = rewardModel.Amount,
                ThemeName = options.ThemeName,
                ItemType = options.ItemType
            };
        }
    }
}
