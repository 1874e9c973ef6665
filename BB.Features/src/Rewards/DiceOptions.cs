/*
 * Copies a reward's amount and the theme name from its Dice options section into a flat
 * DiceOptions object. Options.Dice is read without a check.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public class DiceOptions
    {
        public long Amount;
        public string ThemeName;

        public static DiceOptions CreateFromReward(RewardModel rewardModel)
        {
            return new DiceOptions
            {
                Amount = rewardModel.Amount,
                ThemeName = rewardModel.Options.Dice.ThemeName
            };
        }
    }
}
