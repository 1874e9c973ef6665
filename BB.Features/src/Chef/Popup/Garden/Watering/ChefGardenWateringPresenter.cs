/*
 * Connects the garden's watering flags to the watering component during the watering step; all
 * construction is passed to the base presenter.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.Garden.Watering.Promo;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Watering
{
	internal class ChefGardenWateringPresenter : ChefGardenWateringPresenterBase
	{
		public ChefGardenWateringPresenter(Func<ContainerNode, IChefGardenWateringComponent> componentFactory,
			Func<ContainerNode, IChefGardenWateringTutorialComponent> tutorialComponentFactory, IChefGardenService chefGardenService,
			IOverlayFactory overlayFactory, ChefEventAggregator eventAggregator, IChefGardenWateringPromoPresenter promoPresenter,
			IChefGardenTutorialDataProvider tutorialDataProvider)
			: base(componentFactory, tutorialComponentFactory, chefGardenService, overlayFactory, eventAggregator, promoPresenter, tutorialDataProvider)
		{
		}

		/// <summary>
		/// When auto watering is enabled, it first starts the tap animation without awaiting it.
		/// The component stores that task so a later switch to auto-watering status waits for it.
		/// It then returns the component's watering task, passing the multiplier flag from the
		/// garden model.
		/// </summary>
		public override System.Threading.Tasks.Task WaterAsync()
		{
			if (Garden.Watering.IsAutoWateringEnabled)
			{
				Component.PlayAutomaticWateringTapAnimation();
			}

			return Component.WaterAsync(Garden.Watering.IsWateringMultiplierEnabled);
		}
	}
}
