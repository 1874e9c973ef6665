/*
 * Wraps another reward description creator: for boost rewards that are not UI-styled and carry a
 * non-empty description in their options, that description is returned directly. Every other case,
 * and the type-based Create overload in all cases, is delegated to the wrapped creator.
 */
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;

namespace BB.Features.BlitzyFortune.Common
{
    internal class BlitzyFortuneRewardDescriptionTextCreatorDecorator : IRewardDescriptionTextCreator
    {
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public BlitzyFortuneRewardDescriptionTextCreatorDecorator(
            IRewardDescriptionTextCreator rewardDescriptionTextCreator)
        {
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }

        public string CreateSimple(RewardModel reward, TextModes textMode = TextModes.Default)
        {
            if (HasBoostRewardDescription(reward, out var description))
            {
                return description;
            }

            return _rewardDescriptionTextCreator.CreateSimple(reward, textMode);
        }

        /// <summary>
        /// Takes no reward model, so the boost description check cannot apply and the call is
        /// passed on unchanged.
        /// </summary>
        public string Create(RewardType type, Options @params, TextModes textMode = TextModes.Default) =>
            _rewardDescriptionTextCreator.Create(type, @params, textMode);

        public string Create(RewardModel reward)
        {
            if (HasBoostRewardDescription(reward, out var description))
            {
                return description;
            }

            return _rewardDescriptionTextCreator.Create(reward);
        }

        public string CreateMarketingDescriptionWithoutRewardName(RewardModel reward, TextModes textMode = TextModes.Default,
            TimeFormatter.Settings settings = null)
        {
            if (HasBoostRewardDescription(reward, out var description))
            {
                return description;
            }

            return _rewardDescriptionTextCreator.CreateMarketingDescriptionWithoutRewardName(reward, textMode, settings);
        }

        private static bool HasBoostRewardDescription(RewardModel reward, out string description)
        {
            // All three conditions must hold; null Options counts as an empty description. On
            // false the out value is an empty string, which callers ignore because they fall
            // through to the wrapped creator.
            if (!reward.IsStyleUi() && reward.IsBoostReward() && !string.IsNullOrEmpty(reward.Options?.Description))
            {
                description = reward.Options.Description;
                return true;
            }

            description = string.Empty;
            return false;
        }
    }
}
