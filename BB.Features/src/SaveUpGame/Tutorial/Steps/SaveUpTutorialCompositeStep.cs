/*
 * Runs the steps in order and stops at the first one whose result is not Continue, returning that
 * result. An empty sequence yields Continue.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
    /// <summary>
    /// Runs a list of steps until first step return other result then Continue.
    /// </summary>
    public class SaveUpTutorialCompositeStep : ISaveUpTutorialStep
    {
        /// <summary>
        /// The sequence is enumerated again on each execution.
        /// </summary>
        private readonly IEnumerable<ISaveUpTutorialStep> _steps;

        public SaveUpTutorialCompositeStep(IEnumerable<ISaveUpTutorialStep> steps)
        {
            _steps = steps;
        }

        public async Task<SaveUpTutorialStepResult> ExecuteAsync(CancellationToken cancellationToken)
        {
            foreach (var step in _steps)
            {
                var stepResult = await step.ExecuteAsync(cancellationToken);

                // Cancellation seen after a step overrides that step's result with Cancel, even
                // when the step itself returned Continue.
                if (cancellationToken.IsCancellationRequested)
                {
                    return SaveUpTutorialStepResult.Cancel;
                }

                if (stepResult != SaveUpTutorialStepResult.Continue)
                {
                    return stepResult;
                }
            }

            return SaveUpTutorialStepResult.Continue;
        }
    }
}
