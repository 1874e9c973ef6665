/*
 * Handles tutorial steps given as an array of strings.
 */
namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal interface IChefTutorialStepsHandler
    {
        void Handle(string[] tutorialSteps);
    }
}
