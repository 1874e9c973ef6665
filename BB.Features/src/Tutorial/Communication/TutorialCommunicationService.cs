/*
 * Wraps the tutorial API calls in network execution strategies that run them as silent requests. A
 * new strategy builder is taken from the factory for each call, and the completion call offers
 * both an awaitable form and a fire-and-forget form.
 */
namespace BB.Features.Tutorial.Communication
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.Communication.Rewards.Dto;
    using BB.Features.ErrorHandling;
    using BB.Features.Tutorial.Steps;
    using Core;
    using Core.Utils;

    internal class TutorialCommunicationService : ITutorialCommunicationService
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _builderFactory;
        private readonly ITutorialApi _api;

        public TutorialCommunicationService(Func<INetworkExecutionStrategyBuilder> builderFactory, ITutorialApi api)
        {
            _builderFactory = builderFactory;
            _api = api;
        }

        public Task<IOperationResult> CompleteTutorialAsync(TutorialStepId stepId, CancellationToken token)
        {
            // Each call gets a fresh builder; the silent request is tagged with a fixed numeric
            // code and the step's name.
            return _builderFactory.Invoke()
                .ForSilentRequest(142000, stepId.ToString())
                .Build<CompleteTutorialResponse>()
                .ExecuteAsync(() => _api.CompleteTutorialAsync(stepId), token);
        }

        public void CompleteTutorial(TutorialStepId stepId)
        {
            // Fire-and-forget: the task is not awaited and is passed to AvoidUnobserved.
            CompleteTutorialAsync(stepId, CancellationToken.None).AvoidUnobserved();
        }

        /// <summary>
        /// Async void, so callers cannot await it, and the request runs without a cancellation
        /// token.
        /// </summary>
        public async void SkipTutorial()
        {
            await _builderFactory.Invoke()
                .ForSilentRequest(142001, null)
                .Build<SkipTutorialResponse>()
                .ExecuteAsync(() => _api.SkipTutorialAsync(), CancellationToken.None);
        }
    }
}
