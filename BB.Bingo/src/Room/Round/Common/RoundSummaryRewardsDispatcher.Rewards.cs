using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.Room.Round.Common
{
    internal partial class RoundSummaryRewardsDispatcher
    {
        /// <summary>
        /// The rewards left after the summed types are paid one at a time.
        /// </summary>
        private void Dispatch(IReadOnlyCollection<RewardModel> rewards)
        {
            rewards.ForEach(_rewardsDispatcher.Dispatch);
        }

        /// <summary>
        /// The stars progress rewards are not paid with the round: they go back to the rewards
        /// repository for the stars progress to claim.
        /// </summary>
        private void ReturnStarsRewards(IReadOnlyList<RewardModel> rewards)
        {
            rewards.ForEach(_rewardsRepository.Add);
        }
    }
}
