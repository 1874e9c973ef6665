/*
 * Holds one reward threshold on the stamp card: the amount to reach, its state and the rewards
 * granted there. ChefSpecialDishMilestonesModel filters and picks milestones by that State.
 */
using System.Collections.Generic;
using BB.Features.Chef.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Models
{
    internal class ChefSpecialDishMilestoneModel : ChefEntityBase<int>
    {
        public readonly int Amount;
        public readonly ChefSpecialDishMilestoneState State;
        public readonly IReadOnlyList<RewardModel> Rewards;

        public ChefSpecialDishMilestoneModel(int id, int amount, ChefSpecialDishMilestoneState state,
            IReadOnlyList<RewardModel> rewards) : base(id)
        {
            Amount = amount;
            State = state;
            Rewards = rewards;
        }
    }
}
