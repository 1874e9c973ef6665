/*
 * Holds a mutable list of objective tutorial steps, a completion flag and a call that completes
 * one given step.
 */
using System.Collections.Generic;

namespace BB.Features.MapMilestones.Tutorials.Steps
{
    public interface IMapMilestoneObjectiveTutorialStepFacade
    {
        List<ObjectiveCompleteStepModel> ObjectiveTutorials { get; }
        bool IsCompleted { get; }

        void CompleteStep(ObjectiveCompleteStepModel step);
    }
}
