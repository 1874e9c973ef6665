/*
 * Arena paytable: the cap on the credits reward and the reward lists for the winner and the loser,
 * exposed as read-only lists.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.Pvp.Core.Models;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpArenaPaytableModel
    {
        public readonly int MaximumCreditsReward;
        public readonly IReadOnlyList<RewardModel> WinnerRewards;
        public readonly IReadOnlyList<RewardModel> LooserRewards;

        public PvpArenaPaytableModel(int maximumCreditsReward, IReadOnlyList<RewardModel> winnerRewards, IReadOnlyList<RewardModel> looserRewards)
        {
            MaximumCreditsReward = maximumCreditsReward;
            WinnerRewards = winnerRewards;
            LooserRewards = looserRewards;
        }
    }
}
