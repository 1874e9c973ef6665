/*
 * Pairs the previous and current reward arrays of one milestone; TriviaViewsFactory builds
 * milestone views from CurrentRewards only.
 */
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Trivia.Common.Models
{
    internal class RewardsInfoModel
    {
        public readonly RewardModel[] OldRewards;

        public readonly RewardModel[] CurrentRewards;
        
        public RewardsInfoModel(RewardModel[] oldRewards, RewardModel[] currentRewards)
        {
            OldRewards = oldRewards;
            CurrentRewards = currentRewards;
        }

    }
}
