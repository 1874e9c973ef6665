/*
 * Immutable bundle handed to the stamp card popup in milestone-completion mode: the milestone just
 * completed plus two reward arrays, one taken from the rewards manager and one from the
 * displaying-rewards repository.
 */
using BB.Features.Chef.Popup.SpecialDishStampCard.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.SpecialDishStampCard
{
    internal class ChefSpecialDishMilestoneCompletionInfo
    {
        public readonly ChefSpecialDishMilestoneModel CompletedMilestone;

        public readonly RewardModel[] ProcessesRewards;
        public readonly RewardModel[] DisplayingRewards;

        public ChefSpecialDishMilestoneCompletionInfo(ChefSpecialDishMilestoneModel completedMilestone, RewardModel[] processesRewards, RewardModel[] displayingRewards)
        {
            CompletedMilestone = completedMilestone;
            ProcessesRewards = processesRewards;
            DisplayingRewards = displayingRewards;
        }
    }
}
