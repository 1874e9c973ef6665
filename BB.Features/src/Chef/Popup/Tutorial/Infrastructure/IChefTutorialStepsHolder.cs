/*
 * Holds pending tutorial steps, with calls to add them, clear them, check whether any exist, and
 * read or try-read the current step.
 */
namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal interface IChefTutorialStepsHolder
    {
        bool HasSteps { get; }

        ChefTutorialStepId CurrentStep { get; }

        bool TryGetCurrentStep(out ChefTutorialStepId step);

        void AddStep(ChefTutorialStepId step);

        void Clear();
    }
}
