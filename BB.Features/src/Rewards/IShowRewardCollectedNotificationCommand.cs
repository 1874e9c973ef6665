/*
 * Declares a synchronous command that shows a notification for one collected reward.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public interface IShowRewardCollectedNotificationCommand
    {
        void Execute(RewardModel reward);
    }
}
