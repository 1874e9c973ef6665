/*
 * Reports the Garden page for five garden tutorial steps and returns false with Undefined for any
 * other step. It makes no other changes.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepAppliers
{
    internal class OpenGardenTutorialStepApplier : IChefTutorialStepApplier
    {
        /// <summary>
        /// The same five ids appear in OpenGardenTutorialStepInitializer; adding a step to one list
        /// but not the other makes the two disagree.
        /// </summary>
        private readonly IReadOnlyList<ChefTutorialStepId> _supportedSteps = new[]
        {
            ChefTutorialStepId.SelectGardenSpot,
            ChefTutorialStepId.PlantGardenSeed,
            ChefTutorialStepId.WaterGarden,
            ChefTutorialStepId.ShowSeedExplanation,
            ChefTutorialStepId.ShowWateringExplanation
        };
        
        public bool TryApply(ChefTutorialStepId step, out ChefPage page)
        {
            // A linear search through the five ids.
            if (!_supportedSteps.Contains(step))
            {
                page = ChefPage.Undefined;

                return false;
            }

            page = ChefPage.Garden;

            return true;
        }
    }
}
