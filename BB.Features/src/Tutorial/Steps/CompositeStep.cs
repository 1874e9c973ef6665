/*
 * Runs a list of step factories one after another, creating each step only when its turn comes and
 * awaiting it before moving on. After each step it checks the controller's stop token and returns
 * early if cancellation was requested. An empty list completes at once. The immediate-completion
 * subclass adds only a marker interface.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Tutorial.Steps
{
    public class CompositeStep<TContext> : AbstractTutorialStep<TContext>
        where TContext : ITutorialStepsContext
    {
        private readonly Func<ITutorialStep<TContext>>[] _nestedSteps;

        public CompositeStep(TutorialStepId id, params Func<ITutorialStep<TContext>>[] nestedSteps) : base(id)
        {
            _nestedSteps = nestedSteps;
        }

        public override async Task ExecuteAsync(TContext context)
        {
            foreach (var step in _nestedSteps)
            {
                // A fresh step is built on each execution, because the array holds factories and
                // not step instances.
                await step().ExecuteAsync(context);
                // Checked only between steps, so cancellation never interrupts the step already
                // running.
                if (context.Controller.StopToken.IsCancellationRequested)
                {
                    return;
                }
            }
        }
    }

    public class CompositeStepWithImmediateCompletion<TContext> : CompositeStep<TContext>,
        ITutorialStepWithImmediateCompletion
        where TContext : ITutorialStepsContext
    {
        public CompositeStepWithImmediateCompletion(TutorialStepId id,
            params Func<ITutorialStep<TContext>>[] nestedSteps) : base(id, nestedSteps)
        {
        }
    }
}
