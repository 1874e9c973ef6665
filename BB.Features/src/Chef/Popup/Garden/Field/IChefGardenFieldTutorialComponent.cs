/*
 * Garden tutorial tooltips, each with its own show and hide call: plant the first seed, ingredient
 * ready, and plant again.
 */
using System;

namespace BB.Features.Chef.Popup.Garden.Field
{
	internal interface IChefGardenFieldTutorialComponent : IDisposable
	{
		void ShowPlantFirstSeedTooltip();
		void HidePlantFirstSeedTooltip();
		void ShowIngredientReadyTooltip();
		void HideIngredientReadyTooltip();
		void ShowPlantAgainTooltip();
		void HidePlantAgainTooltip();
	}
}
