/*
 * Looks up the tutorial step for an id, if one exists.
 */
namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal interface IChefTutorialStepsProvider
    {
        bool TryGetStep(ChefTutorialStepId id, out IChefTutorialStep step);
    }
}
