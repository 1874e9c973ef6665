/*
 * Finds a tutorial step by id with a linear scan of the injected array. If several steps share an
 * id, the first one wins; if none matches, it returns false with a null step.
 */
using System.Linq;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal class ChefTutorialStepsProvider : IChefTutorialStepsProvider
    {
        private readonly IChefTutorialStep[] _steps;

        public ChefTutorialStepsProvider(IChefTutorialStep[] steps)
        {
            _steps = steps;
        }

        public bool TryGetStep(ChefTutorialStepId id, out IChefTutorialStep step)
        {
            step = _steps.FirstOrDefault(s => s.Id == id);
            return step != null;
        }
    }
}
