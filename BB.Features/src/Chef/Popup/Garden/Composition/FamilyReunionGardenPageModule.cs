/*
 * Registers the family reunion garden page. This includes its controller under the base
 * ChefGardenPageController type and the header controller and component. It also includes the
 * field, watering, boosts and seeds menu presenters, the empty spot view, the multi-selection
 * buttons, and the tutorial components and tooltip. The presenters, views and tutorial parts are
 * registered ExternallyOwned; the multi-selection buttons component and the controllers are not.
 */
using BB.Features.Chef.Popup.Garden.Boosts;
using BB.Features.Chef.Popup.Garden.Field;
using BB.Features.Chef.Popup.Garden.Header;
using BB.Features.Chef.Popup.Garden.SeedsMenu;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.Garden.Watering;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Garden.Composition
{
    internal class FamilyReunionGardenPageModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // Exposed as the base ChefGardenPageController rather than under its own type.
            builder.RegisterController<FamilyReunionGardenPageController>().As<ChefGardenPageController>();
            builder.RegisterController<ChefGardenHeaderController>();

            builder.Register<IChefGardenHeaderComponent, ChefGardenHeaderComponent>().ExternallyOwned();

            builder.Register<IChefGardenFieldPresenter, FamilyReunionGardenFieldPresenter>().ExternallyOwned();
            builder.Register<IChefGardenEmptySpotView, FamilyReunionGardenEmptySpotView>().ExternallyOwned();
            builder.Register<IChefMultiSelectionButtonsComponent, ChefMultiSelectionButtonsComponent>();

            builder.Register<IFamilyReunionGardenWateringPresenter, FamilyReunionGardenWateringPresenter>().ExternallyOwned();

            builder.Register<IFamilyReunionGardenBoostsPanelPresenter, FamilyReunionGardenBoostsPanelPresenter>().ExternallyOwned();

            builder.Register<IChefGardenSeedsMenuPresenter, FamilyReunionGardenSeedsMenuPresenter>().ExternallyOwned();

            builder.Register<IChefGardenFieldTutorialComponent, ChefGardenFieldTutorialComponent>().ExternallyOwned();
            builder.Register<IChefGardenWateringTutorialComponent, ChefGardenWateringTutorialComponent>().ExternallyOwned();

            builder.Register<IChefGardenTutorialTooltip, ChefGardenTutorialTooltip>().ExternallyOwned();
            // One tutorial data provider per lifetime scope tagged "ChefGardenPage". The field,
            // watering, boosts and seeds menu presenters resolved in that scope therefore read the
            // same tutorial state.
            builder.Register<IChefGardenTutorialDataProvider, ChefGardenTutorialDataProvider>().InstancePerMatchingLifetimeScope("ChefGardenPage");
        }
    }
}
