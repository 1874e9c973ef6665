/*
 * Immutable description of one objective-complete tutorial step. ObjectiveOrder is an index into
 * the milestone's ordered objectives, used to find the objective id that triggers the step.
 * PlaceholderId is the tooltip index passed to GetTooltipName, and Rewards selects which widgets
 * are shown.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.Tutorial.Steps;

namespace BB.Features.MapMilestones.Tutorials.Steps
{
    public class ObjectiveCompleteStepModel
    {
        public readonly TutorialStepId TutorialId;
        public readonly int MilestoneOrder;
        public readonly int ObjectiveOrder;
        public readonly int PlaceholderId;
        public readonly IReadOnlyList<RewardType> Rewards;

        public ObjectiveCompleteStepModel(TutorialStepId tutorialId, int milestoneOrder, int objectiveOrder,
            int placeholderId, IReadOnlyList<RewardType> rewards)
        {
            TutorialId = tutorialId;
            MilestoneOrder = milestoneOrder;
            ObjectiveOrder = objectiveOrder;
            PlaceholderId = placeholderId;
            Rewards = rewards;
        }
    }
}
