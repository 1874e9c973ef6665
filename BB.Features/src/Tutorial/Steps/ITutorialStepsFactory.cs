/*
 * Hands out tutorial steps one at a time and can report whether another step remains.
 */
namespace BB.Features.Tutorial.Steps
{
    public interface ITutorialStepsFactory<TContext> where TContext : ITutorialStepsContext
    {
        bool TryGetNextStep(out ITutorialStep<TContext> step);

        bool HasNextStep();
    }
}
