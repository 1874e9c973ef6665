/*
 * One milestone of a team game cycle: index, target, rewards and bonus id. All are fixed at
 * construction except Status, which has a public setter and can change afterwards.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Teams.Common.Models
{
    public class TeamGameCycleMilestoneModel
    {
        public readonly int Index;
        public readonly int Target;
        
        public readonly IReadOnlyList<RewardModel> Rewards;
        public readonly long BonusId;
        
        public TeamGameCycleMilestoneModel(int index, int target, TeamGameCycleMilestoneStatus status,
            RewardModel[] rewards, long bonusId)
        {
            Index = index;
            Target = target;
            Status = status;
            // The rewards array becomes the read-only list directly without being copied, so later
            // writes to that array show through Rewards.
            Rewards = rewards;
            BonusId = bonusId;
        }

        public TeamGameCycleMilestoneStatus Status { get; set; }
    }
}
