/*
 * Turns an id and nested factories into a factory that builds a new CompositeStep on every
 * invocation.
 */
using System;

namespace BB.Features.Tutorial.Steps
{
    public static class TutorialStepExtension
    {
        public static Func<CompositeStep<TContext>> CreateCompositeStep<TContext>(
            this TutorialStepId id, params Func<ITutorialStep<TContext>>[] nestedSteps)
            where TContext : ITutorialStepsContext
        {
            return () => new CompositeStep<TContext>(id, nestedSteps);
        }
    }
}
