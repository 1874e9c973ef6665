/*
 * Sweet shop presenter that adds only the watering animation on top of the shared base presenter.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Watering.Promo;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Watering
{
    internal class SweetShopGardenWateringPresenter : ChefGardenWateringPresenterBase
    {
        public SweetShopGardenWateringPresenter(
            System.Func<ContainerNode, IChefGardenWateringComponent> componentFactory,
            System.Func<ContainerNode, IChefGardenWateringTutorialComponent> tutorialComponentFactory,
            IChefGardenService chefGardenService,
            IOverlayFactory overlayFactory,
            ChefEventAggregator eventAggregator,
            IChefGardenWateringPromoPresenter promoPresenter,
            Tutorial.IChefGardenTutorialDataProvider tutorialDataProvider)
            : base(componentFactory, tutorialComponentFactory, chefGardenService, overlayFactory, eventAggregator,
                promoPresenter, tutorialDataProvider)
        {
        }

        /// <summary>
        /// With automatic watering enabled, nothing is played and a completed task is returned.
        /// Otherwise the component plays regular or x2 flavouring, depending on whether the
        /// watering multiplier is enabled.
        /// </summary>
        public override Task WaterAsync()
        {
            if (Garden.Watering.IsAutoWateringEnabled)
                return Task.CompletedTask;
            
            return Component.WaterAsync(Garden.Watering.IsWateringMultiplierEnabled);
        }
    }
}
