/*
 * Tutorial step completion and queries in one place. Steps can be completed directly or awaited
 * with cancellation, and checked singly, as a group, for any match, or for completion in the
 * current session.
 */
using BB.Features.Tutorial.Steps;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Tutorial
{
    public interface ITutorialFacade
    {
        void CompleteStep(TutorialStepId stepId);

        Task<IOperationResult> CompleteStepAsync(TutorialStepId stepId, CancellationToken token);

        bool IsStepCompleted(TutorialStepId stepId);

        bool IsStepCompletedDuringCurrentSession(TutorialStepId stepId);

        bool AreStepsCompleted(params TutorialStepId[] stepIds);

        bool IsAnyStepCompleted(params TutorialStepId[] stepIds);
    }
}
