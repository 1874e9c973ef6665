/*
 * Creates a disposable when the step starts and disposes it once the inner step finishes, whether
 * the inner step returns or throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
    /// <summary>
    /// Performs some dispose action after innerstep completion.
    /// </summary>
    public class SaveUpTutorialDisposableStepDecorator : ISaveUpTutorialStep
    {
        private readonly ISaveUpTutorialStep _innerStep;

        private readonly Func<IDisposable> _disposableFactory;

        public SaveUpTutorialDisposableStepDecorator(ISaveUpTutorialStep innerStep, Func<IDisposable> disposableFactory)
        {
            _innerStep = innerStep;
            _disposableFactory = disposableFactory;
        }

        public async Task<SaveUpTutorialStepResult> ExecuteAsync(CancellationToken cancellationToken)
        {
            // The factory runs on every execution, so each run gets its own disposable. The inner
            // result passes through unchanged.
            using (_disposableFactory())
            {
                return await _innerStep.ExecuteAsync(cancellationToken);
            }
        }
    }
}
