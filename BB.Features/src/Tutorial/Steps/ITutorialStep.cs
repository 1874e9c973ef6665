/*
 * Contract for one tutorial step. A step has an id and runs asynchronously against a context
 * constrained to ITutorialStepsContext; the result-bearing variant also exposes a
 * TutorialStepResult, whose values are Continue and StopTutorial.
 */
using BB.Controllers;
using System.Threading.Tasks;

namespace BB.Features.Tutorial.Steps
{
    public interface ITutorialStepWithResult<TContext> : ITutorialStep<TContext> where TContext : ITutorialStepsContext
    {
        #region Public Properties

        TutorialStepResult Result { get; }

        #endregion
    }

    public interface ITutorialStep<TContext> where TContext : ITutorialStepsContext
    {
        #region Public Properties

        TutorialStepId Id { get; }

        #endregion

        #region Public Methods

        Task ExecuteAsync(TContext context);

        #endregion
    }
}
