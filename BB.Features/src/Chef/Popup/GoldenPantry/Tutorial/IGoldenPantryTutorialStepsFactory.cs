using BB.Features.Chef.Popup.GoldenPantry.Tutorial.Infra;
using BB.Features.Tutorial.Steps;

namespace BB.Features.Chef.Popup.GoldenPantry.Tutorial
{
    /// <summary>
    /// The steps of the golden pantry tutorial.
    /// </summary>
    internal interface IGoldenPantryTutorialStepsFactory : ITutorialStepsFactory<IGoldenPantryTutorialStepsContext>
    {
    }
}
