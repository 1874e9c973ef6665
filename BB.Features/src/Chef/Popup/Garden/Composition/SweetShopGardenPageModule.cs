/*
 * Registers the sweet shop garden variant: the page controller is exposed as
 * ChefGardenPageControllerBase, and the watering, field, garden and planted-spot parts are bound
 * to the shared garden interfaces. Everything except the controller is externally owned.
 */
using BB.Features.Chef.Popup.Garden;
using BB.Features.Chef.Popup.Garden.Field;
using BB.Features.Chef.Popup.Garden.Watering;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Garden.Composition
{
	public class SweetShopGardenPageModule: ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.RegisterController<SweetShopGardenPageController>()
				.As<ChefGardenPageControllerBase>();
			builder.Register<IChefGardenWateringComponent, SweetShopGardenWateringComponent>()
				.ExternallyOwned();
			builder.Register<IChefGardenFieldPresenter, SweetShopGardenFieldPresenter>()
				.ExternallyOwned();
			// One registration exposed under both interfaces, so code asking for the general
			// garden component gets this sweet shop implementation.
			builder.Register<SweetShopGardenComponent>().As<ISweetShopGardenComponent>().As<IChefGardenComponent>()
				.ExternallyOwned();
			builder.Register<SweetShopGardenPlantedSpotView>().As<ISweetShopGardenPlantedSpotView>().As<IChefGardenPlantedSpotView>()
				.ExternallyOwned();
			builder.Register<IChefGardenWateringPresenter, SweetShopGardenWateringPresenter>()
				.ExternallyOwned();
		}
	}
}
