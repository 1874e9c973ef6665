/*
 * Reports tutorial completion or skip. Completion comes both as an awaitable, cancellable call
 * that returns an operation result and as a void call with nothing to check.
 */
using BB.Features.Tutorial.Steps;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Tutorial.Communication
{
    public interface ITutorialCommunicationService
    {
        #region Public Methods

        Task<IOperationResult> CompleteTutorialAsync(TutorialStepId stepId, CancellationToken token);

        void CompleteTutorial(TutorialStepId stepId);

        void SkipTutorial();

        #endregion
    }
}
