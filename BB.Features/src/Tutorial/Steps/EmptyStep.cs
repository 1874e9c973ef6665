/*
 * Carries only an id and completes immediately when executed.
 */
using System.Threading.Tasks;
using Core.Utils;

namespace BB.Features.Tutorial.Steps
{
    public class EmptyStep<TContext> : AbstractTutorialStep<TContext>
        where TContext : ITutorialStepsContext
    {
        public EmptyStep(TutorialStepId id) : base(id)
        {
        }

        public override Task ExecuteAsync(TContext context)
        {
            return TaskUtils.CompletedTask;
        }
    }
}
