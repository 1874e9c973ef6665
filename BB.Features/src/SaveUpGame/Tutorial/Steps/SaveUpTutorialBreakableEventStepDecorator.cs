using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Utils;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
    /// <summary>
    /// Stops outer tutorial on some event.
    /// In this decorator we subscribe to some event, and if event was raised, we cancel the step and return the break result if outer cancellation was not requested.
    /// </summary>
    internal class SaveUpTutorialBreakableEventStepDecorator : ISaveUpTutorialStep
    {
        private readonly ISaveUpTutorialStep _innerStep;

        private readonly Action<Action> _subscribe;
        private readonly Action<Action> _unsubscribe;

        private readonly SaveUpTutorialStepResult _breakResult;

        public SaveUpTutorialBreakableEventStepDecorator(ISaveUpTutorialStep innerStep, Action<Action> subscribe, Action<Action> unsubscribe, SaveUpTutorialStepResult breakResult = SaveUpTutorialStepResult.Continue)
        {
            _innerStep = innerStep;
            _subscribe = subscribe;
            _unsubscribe = unsubscribe;
            _breakResult = breakResult;
        }

        public async Task<SaveUpTutorialStepResult> ExecuteAsync(CancellationToken cancellationToken)
        {
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            using (EventUtils.RegisterEventHandler(_subscribe, _unsubscribe, () => cts.Cancel()))
            {
                // The linked token is cancelled both by the outer token and by the event, so the
                // inner step cannot tell which one stopped it.
                var innerStepResult = await _innerStep.ExecuteAsync(cts.Token);

                // A Cancel while the outer token is still live can only come from the event, so it
                // is mapped to the break result; a real outer cancellation passes through as
                // Cancel.
                return innerStepResult == SaveUpTutorialStepResult.Cancel && !cancellationToken.IsCancellationRequested
                    ? _breakResult
                    : innerStepResult;
            }
        }
    }
}
