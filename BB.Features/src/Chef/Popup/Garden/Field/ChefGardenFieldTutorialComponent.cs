/*
 * Wraps three garden tutorial tooltips behind show and hide calls, so callers never touch the
 * tooltip objects. Each tooltip is built once in the constructor by a caller-supplied factory,
 * from the same root node and a distinct layout key. All three live until Dispose releases them.
 */
using System;
using BB.Features.Chef.Popup.Garden.Tutorial;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class ChefGardenFieldTutorialComponent : IChefGardenFieldTutorialComponent
    {
        private readonly IChefGardenTutorialTooltip _plantFirstSeedTooltip;
        private readonly IChefGardenTutorialTooltip _ingredientReadyTooltip;
        private readonly IChefGardenTutorialTooltip _plantAgainTooltip;

        /// <summary>
        /// The factory is invoked three times here, so any error it raises for a missing key
        /// surfaces at construction rather than at the first Show.
        /// </summary>
        public ChefGardenFieldTutorialComponent(ContainerNode rootNode,
            Func<ContainerNode, string, IChefGardenTutorialTooltip> tooltipFactory)
        {
            _plantFirstSeedTooltip = tooltipFactory(rootNode, "tt_first_plant");
            _ingredientReadyTooltip = tooltipFactory(rootNode, "tt_ingredient_ready");
            _plantAgainTooltip = tooltipFactory(rootNode, "tt_plant_again");
        }

        public void ShowPlantFirstSeedTooltip()
        {
            _plantFirstSeedTooltip.Show();
        }

        public void HidePlantFirstSeedTooltip()
        {
            _plantFirstSeedTooltip.Hide();
        }

        public void ShowIngredientReadyTooltip()
        {
            _ingredientReadyTooltip.Show();
        }

        public void HideIngredientReadyTooltip()
        {
            _ingredientReadyTooltip.Hide();
        }

        public void ShowPlantAgainTooltip()
        {
            _plantAgainTooltip.Show();
        }

        public void HidePlantAgainTooltip()
        {
            _plantAgainTooltip.Hide();
        }

        public void Dispose()
        {
            _plantFirstSeedTooltip.Dispose();
            _plantAgainTooltip.Dispose();
            _ingredientReadyTooltip.Dispose();
        }
    }
}
