/*
 * Error context for a failing chef tutorial step that keeps the chef id and the step id exactly as
 * given.
 */
using BB.Features.Chef.Popup.Tutorial;

namespace BB.Features.Chef.Common.ErrorContext
{
    internal class ChefTutorialStepErrorContext : ChefErrorContextBase
    {
        public readonly int chefId;
        public readonly ChefTutorialStepId stepId;

        public ChefTutorialStepErrorContext(int chefId, ChefTutorialStepId stepId)
        {
            this.chefId = chefId;
            this.stepId = stepId;
        }
    }
}
