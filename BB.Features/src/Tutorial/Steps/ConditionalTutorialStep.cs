/*
 * Runs a nested step only if a condition holds when the step executes, and otherwise completes at
 * once.
 */
using System;
using System.Threading.Tasks;
using Core.Utils;

namespace BB.Features.Tutorial.Steps
{
    public class ConditionalTutorialStep<TContext> : AbstractTutorialStep<TContext>
        where TContext : ITutorialStepsContext
    {
        private readonly Func<bool> _condition;
        private readonly Func<ITutorialStep<TContext>> _nestedStepFunc;

        public ConditionalTutorialStep(TutorialStepId id, Func<bool> condition,
            Func<ITutorialStep<TContext>> nestedStepFunc) : base(id)
        {
            _condition = condition;
            _nestedStepFunc = nestedStepFunc;
        }

        public override Task ExecuteAsync(TContext context)
        {
            // The condition is read at execution time, not at construction time, and the nested
            // step is created only when it is true.
            return _condition() ? _nestedStepFunc().ExecuteAsync(context) : TaskUtils.CompletedTask;
        }
    }
}
