/*
 * Copies a reward's amount, plus the theme id and item type from its HiddenObjects options
 * section, into a flat HiddenObjectsOptions object.
 */
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public class HiddenObjectsOptions
    {
        public long Amount;
        public int ThemeId;
        public HiddenObjectsItemType ItemType;
        
        public static HiddenObjectsOptions CreateFromReward(RewardModel rewardModel)
        {
            // The HiddenObjects section is read once and must be present on the reward, since its
            // fields are read directly.
            var options = rewardModel.Options.HiddenObjects;
            return new HiddenObjectsOptions
            {
                Amount = rewardModel.Amount,
                ThemeId = options.ThemeId,
                ItemType = options.ItemType
            };
        }
    }
}
