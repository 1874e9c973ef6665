/*
 * Tracks whether the stars feature was active at the last level-up, updating that stored flag from
 * XP and level rewards and logging each change.
 */
using BB.Features.Models.Rewards;
using BB.Features.Rewards;

namespace BB.Features.Stars.Common
{
    public class StarsFeatureRewardProcessor : IRewardProcessor
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(StarsFeatureRewardProcessor));
        private readonly IStarsFeatureSettings _starsFeatureSettings;

        public StarsFeatureRewardProcessor(IStarsFeatureSettings starsFeatureSettings)
        {
            _starsFeatureSettings = starsFeatureSettings;
        }

        public void Process(RewardModel reward)
        {
            // Rewards of any other type are ignored.
            if (reward.Type != RewardType.Xp && reward.Type != RewardType.Level)
            {
                return;
            }

            // Rewards without options carry no flag, so they cannot change the state.
            if ((reward.Options == null))
            {
                return;
            }

            // For example, a stored value of false and a reward flag of true is logged and stores
            // true; a later reward that also says true logs nothing.
            if (_starsFeatureSettings.WasFeatureActiveOnLevelUp != reward.Options.IsStarFeatureEnabled)
            {
                string message = $"Stars feature state change detected, current: {_starsFeatureSettings.WasFeatureActiveOnLevelUp}, new: {reward.Options.IsStarFeatureEnabled}, state on login: {_starsFeatureSettings.IsFeatureActive}";
                Log.Info(message);
                _starsFeatureSettings.WasFeatureActiveOnLevelUp = reward.Options.IsStarFeatureEnabled;
            }
        }
    }
}
