/*
 * Tries to apply a tutorial step and gives back a chef page when it succeeds.
 */
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal interface IChefTutorialStepApplier
    {
        bool TryApply(ChefTutorialStepId step, out ChefPage page);
    }
}
