using System.Threading.Tasks;

namespace BB.Features.Tutorial.Steps
{
    /// <summary>
    /// Represents one tutorial step.
    /// </summary>
    /// <typeparam name="TContext">scene navigation context type</typeparam>
    public abstract class AbstractTutorialStep<TContext> : ITutorialStep<TContext>
        where TContext : ITutorialStepsContext
    {
        /// <summary>
        /// Zero or negative ids are never persisted by TutorialControllerBase.CompleteStep.
        /// </summary>
        public TutorialStepId Id { get; }

        protected AbstractTutorialStep(TutorialStepId tutorialStepId)
        {
            Id = tutorialStepId;
        }

        public abstract Task ExecuteAsync(TContext context);
    }
}
