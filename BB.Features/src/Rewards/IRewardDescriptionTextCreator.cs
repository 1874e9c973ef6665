/*
 * Builds reward description strings from a model, or from a type with options; three of the four
 * forms take a text mode that defaults to Default.
 */
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Rewards
{
    public interface IRewardDescriptionTextCreator
    {
        string CreateSimple(RewardModel rewardModel, TextModes textMode = TextModes.Default);
        string Create(RewardType type, Options @params, TextModes textMode = TextModes.Default);
        string Create(RewardModel reward);
        string CreateMarketingDescriptionWithoutRewardName(RewardModel reward, TextModes textMode = TextModes.Default, TimeFormatter.Settings settings = null);
    }
}
