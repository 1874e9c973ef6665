/*
 * Roll step of type CollectPoints that holds the point rewards, the roll rewards, and totals for
 * each computed from them.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class CollectPointsStepActionModel : StepActionModel
    {
        public readonly IReadOnlyList<RewardModel> CollectedPointsRewards;
        public readonly IReadOnlyList<RewardModel> CollectedRollsRewards;

        public CollectPointsStepActionModel(
            IReadOnlyList<RewardModel> collectedPointsRewards,
            IReadOnlyList<RewardModel> collectedRollsRewards) : base(StepActionType.CollectPoints)
        {
            this.CollectedPointsRewards = collectedPointsRewards;
            this.CollectedRollsRewards = collectedRollsRewards;
            
            // Each total is summed once here and cast to int. For example, point amounts 10 and 25
            // give CollectedPoints 35. An empty list gives 0, and a null list makes Sum throw.
            this.CollectedPoints = (int)this.CollectedPointsRewards.Sum(r => r.Amount);
            this.CollectedRolls = (int)this.CollectedRollsRewards.Sum(r => r.Amount);
        }

        /// <summary>
        /// These totals are computed only in the constructor, so they do not follow later changes
        /// to the lists' contents.
        /// </summary>
        public int CollectedPoints { get; }
        public int CollectedRolls { get; }
    }
}
