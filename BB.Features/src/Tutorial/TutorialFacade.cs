/*
 * Joins the local steps repository and the communication service. Completing a step marks it in
 * the repository first and then notifies the service, either fire-and-forget or as an awaitable
 * task; the query methods read only the repository.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Tutorial.Steps;
using Core;

namespace BB.Features.Tutorial
{
    internal class TutorialFacade : ITutorialFacade
    {
        private readonly ITutorialStepsRepository _tutorialStepsRepository;
        private readonly Communication.ITutorialCommunicationService _communicationService;

        public TutorialFacade(
            ITutorialStepsRepository tutorialStepsRepository,
            Communication.ITutorialCommunicationService communicationService)
        {
            _tutorialStepsRepository = tutorialStepsRepository;
            _communicationService = communicationService;
        }

        public void CompleteStep(TutorialStepId stepId)
        {
            // The repository is updated before the service call, so queries through this facade
            // see the step as completed without waiting for the service.
            _tutorialStepsRepository.CompleteStep(stepId, true);
            _communicationService.CompleteTutorial(stepId);
        }

        public Task<IOperationResult> CompleteStepAsync(TutorialStepId stepId, CancellationToken token)
        {
            // Unlike CompleteStep, the caller can await the service's result and cancel it with
            // the token; the local mark is made either way.
            _tutorialStepsRepository.CompleteStep(stepId, true);
            return _communicationService.CompleteTutorialAsync(stepId, token);
        }

        public bool IsStepCompleted(TutorialStepId stepId)
        {
            return _tutorialStepsRepository.IsStepCompleted(stepId);
        }

        public bool IsStepCompletedDuringCurrentSession(TutorialStepId stepId)
        {
            return _tutorialStepsRepository.IsStepCompletedNow(stepId);
        }

        public bool AreStepsCompleted(params TutorialStepId[] stepIds)
        {
            return _tutorialStepsRepository.AreStepsCompleted(stepIds);
        }

        public bool IsAnyStepCompleted(params TutorialStepId[] stepIds)
        {
            return _tutorialStepsRepository.IsAnyStepCompleted(stepIds);
        }
    }
}
