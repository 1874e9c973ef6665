/*
 * Registers the garden page controller as ChefGardenPageControllerBase and binds the garden
 * component, watering component, field presenter, planted spot view and watering presenter to
 * their interfaces. Each component binding is marked ExternallyOwned, leaving the lifetime of
 * those instances outside the container's disposal handling.
 */
using BB.Features.Chef.Popup.Garden.Field;
using BB.Features.Chef.Popup.Garden.Watering;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Garden.Composition
{
    public class CaribbeanCruiseGardenPageModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<ChefGardenPageController>().As<ChefGardenPageControllerBase>();
            builder.Register<IChefGardenComponent, ChefGardenComponent>().ExternallyOwned();
            builder.Register<IChefGardenWateringComponent, ChefGardenWateringComponent>().ExternallyOwned();
            builder.Register<IChefGardenFieldPresenter, ChefGardenFieldPresenter>().ExternallyOwned();
            builder.Register<IChefGardenPlantedSpotView, ChefGardenPlantedSpotView>().ExternallyOwned();
            builder.Register<IChefGardenWateringPresenter, ChefGardenWateringPresenter>().ExternallyOwned();
        }
    }
}
