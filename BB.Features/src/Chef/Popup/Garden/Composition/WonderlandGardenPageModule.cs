/*
 * Registers the Wonderland garden page with the base presenters and views for watering, boosts,
 * seeds menu, field and empty spot. It has no tutorial components and no tutorial data provider.
 */
using BB.Features.Chef.Popup.Garden.Boosts;
using BB.Features.Chef.Popup.Garden.Field;
using BB.Features.Chef.Popup.Garden.SeedsMenu;
using BB.Features.Chef.Popup.Garden.Watering;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Garden.Composition
{
    internal class WonderlandGardenPageModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IChefGardenWateringPresenter, ChefGardenWateringPresenter>().ExternallyOwned();

            builder.Register<IChefGardenBoostsPanelPresenter, ChefGardenBoostsPanelPresenter>().ExternallyOwned();
            builder.Register<IChefGardenSeedsMenuPresenter, ChefGardenSeedsMenuPresenter>().ExternallyOwned();

            // Unlike the family reunion module, this controller is exposed as
            // ChefGardenPageControllerBase.
            builder.RegisterController<WonderlandGardenPageController>().As<ChefGardenPageControllerBase>();
            builder.Register<IChefGardenFieldPresenter, ChefGardenFieldPresenter>().ExternallyOwned();
            builder.Register<IChefGardenEmptySpotView, ChefGardenEmptySpotView>().ExternallyOwned();
        }
    }
}
