/*
 * Registers the garden page's views, popups, commands, presenters, tutorial parts and controllers
 * with the container. Registrations marked ExternallyOwned leave disposal to whoever holds the
 * instance, while plain ones stay container-managed. Two services are shared per lifetime scope
 * tagged "ChefGardenPage".
 */
using BB.Features.Chef.Popup.Garden;
using BB.Features.Chef.Popup.Garden.CloseConfirmationPopup;
using BB.Features.Chef.Popup.Garden.IngredientInfoPopup;
using BB.Features.Chef.Popup.Garden.IngredientInfoPopup.PlantingContentTableComponent;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.SeedsMenu;
using BB.Features.Chef.Popup.Garden.SeedsMenu.Views;
using BB.Features.Chef.Popup.IngredientInfoPopup.RemoveSeedConfirmation;
using BB.Features.Chef.External.Tips;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.Garden.Watering;
using BB.Features.Chef.Popup.Garden.Boosts;
using BB.Features.Chef.Popup.Garden.Boosts.InfoPopup;
using BB.Features.Chef.Popup.Garden.CollectAllButton;
using BB.Features.Chef.Popup.Garden.Field;
using BB.Features.Chef.Popup.Garden.Header;
using BB.Features.Chef.Popup.Garden.Rules;
using BB.Features.Chef.Popup.Garden.Rules.AutomaticWatering;
using BB.Features.Chef.Popup.Garden.Rules.Common;
using BB.Features.Chef.Popup.Garden.Rules.SecretPopup;
using BB.Features.Chef.Popup.Garden.Rules.WateringMultiplier;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Garden.Composition
{
    internal class ChefGardenPageModule: ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The page is externally owned, so whoever resolves it must dispose it.
            builder
                .Register<IChefGardenPage, ChefGardenPage>()
                .ExternallyOwned();
            // The spot views factory, the collect-all button and the flying-ingredients component
            // are plain registrations whose lifetime the container manages.
            builder.Register<IChefGardenSpotsViewFactory, ChefGardenSpotsViewFactory>();
            builder.Register<IChefGardenCollectAllButtonComponent, ChefGardenCollectAllButtonComponent>();
            builder.Register<IChefGardenFlyingAllIngredientsComponent, ChefGardenFlyingAllIngredientsComponent>();
            
            // Tips wiring for the garden page: garden-specific tips event producer, result handler
            // and show-tip command sit next to the tips controllers.
            builder.RegisterController<ChefTipsController>();
            // One instance is shared by every resolution inside a lifetime scope tagged
            // "ChefGardenPage"; the tag string must match the one used when that scope is created.
            builder.Register<IChefTipsEventsProducer, ChefGardenPageTipsEventsProducer>()
                .InstancePerMatchingLifetimeScope("ChefGardenPage");
            builder.Register<IChefTipResultHandler, ChefGardenPageTipResultHandler>();
            builder.Register<IShowChefTipCommand, ShowChefGardenPageTipCommand>();
            builder.RegisterController<ChefGardenPageDishTipController>();
            
            // Rules popups: the general rules popup plus a show command each for the watering
            // multiplier, automatic watering, elite automatic watering and secret popups.
            builder
                .Register<IChefGardenRulesPopup, ChefGardenRulesPopup>()
                .ExternallyOwned();
            builder.Register<IShowChefGardenRulesPopupCommand, ShowChefGardenRulesPopupCommand>();
            builder.Register<IShowChefGardenWateringMultiplierRulesPopupCommand, ShowChefGardenWateringMultiplierRulesPopupCommand>();
            builder.Register<IShowChefGardenAutomaticWateringRulesPopupCommand, ShowChefGardenAutomaticWateringRulesPopupCommand>();
            // The auto-watering boost presenter runs this command when an elite subscriber clicks
            // while auto-watering is already enabled.
            builder.Register<IShowChefGardenEliteAutomaticWateringRulesPopupCommand, ShowChefGardenEliteAutomaticWateringRulesPopupCommand>();
            builder.Register<IShowGardenSecretPopupCommand, ShowGardenSecretPopupCommand>();

            // Garden close confirmation: the command is container-managed, while the popup it
            // shows is externally owned.
            builder.Register<IShowGardenCloseConfirmationPopupCommand, ShowGardenCloseConfirmationPopupCommand>();
            
            builder
                .Register<IGardenCloseConfirmationPopup, GardenCloseConfirmationPopup>()
                .ExternallyOwned();
            // Locked and ready spot views are registered here, the empty spot view further down,
            // and the planted spot view in SweetShopGardenPageModule.
            builder
                .Register<IChefGardenLockedSpotView, ChefGardenLockedSpotView>()
                .ExternallyOwned();
            builder
                .Register<IChefGardenReadySpotView, ChefGardenReadySpotView>()
                .ExternallyOwned();
	        // Ingredient info: planting and removing show commands, a popup factory, the popup,
	        // its two content views and the remove-seed confirmation.
	        builder.Register<IShowChefGardenIngredientInfoPlantingPopupCommand, ShowChefGardenIngredientInfoPlantingPopupCommand>();
            builder.Register<IShowChefGardenIngredientInfoRemovingPopupCommand, ShowChefGardenIngredientInfoRemovingPopupCommand>();
            builder.Register<IChefGardenIngredientInfoPopupFactory, ChefGardenIngredientInfoPopupFactory>();
            builder.Register<IChefGardenIngredientInfoPopup, ChefGardenIngredientInfoPopup>()
                .ExternallyOwned();
            // Registered by concrete type only, so consumers must ask for
            // ChefGardenIngredientInfoPlantingContentView itself.
            builder.Register<ChefGardenIngredientInfoPlantingContentView>()
                .ExternallyOwned();
            builder.Register<IChefGardenIngredientInfoRemovingContentView, ChefGardenIngredientInfoRemovingContentView>()
                .ExternallyOwned();
            builder.Register<IRemoveSeedConfirmationPopup, RemoveSeedConfirmationPopup>()
                .ExternallyOwned();
            builder.Register<IShowRemoveSeedConfirmationPopupCommand, ShowRemoveSeedConfirmationPopupCommand>();
            builder
                .Register<IChefGardenIngredientInfoPlantingContentTableComponent,
                    ChefGardenIngredientInfoPlantingContentTableComponent>()
                .ExternallyOwned();
            // Unlike the externally owned views around it, the flying single-ingredient component
            // is container-managed.
            builder
                .Register<IChefGardenFlyingIngredientComponent, ChefGardenFlyingIngredientComponent>();
            
            // Locked-item tooltip, seeds menu table and three seed button views; the seed button
            // views are registered by concrete type only.
            builder.Register<IShowChefGardenLockedItemTooltipCommand, ShowChefGardenLockedItemTooltipCommand>();
            builder.Register<IChefGardenLockedItemTooltip, ChefGardenLockedItemTooltip>()
                .ExternallyOwned();
            builder.Register<IChefGardenSeedsMenuTableComponent, ChefGardenSeedsMenuTableComponent>()
                .ExternallyOwned();
            builder.Register<ChefGardenSeedButtonUnlockedRemoveView>()
                .ExternallyOwned();
            builder.Register<ChefGardenSeedButtonUnlockedView>()
                .ExternallyOwned();
            builder.Register<ChefGardenSeedButtonLockedView>()
                .ExternallyOwned();
            
            // The auto-watering presenter receives its component through a Func factory that takes
            // the root node.
            builder.Register<IWateringMultiplierBoostButtonComponent, WateringMultiplierBoostButtonComponent>();
            builder.Register<IAutoWateringBoostButtonComponent, AutoWateringBoostButtonComponent>();
            // Both boost presenters are registered under IChefGardenBoostButtonPresenter, so the
            // interface alone does not tell them apart.
            builder
                .Register<IChefGardenBoostButtonPresenter, WateringMultiplierBoostButtonPresenter>()
                .ExternallyOwned();
            builder
                .Register<IChefGardenBoostButtonPresenter, AutoWateringBoostButtonPresenter>()
                .ExternallyOwned();
            builder.Register<IChefGardenBoostsPanelComponent, ChefGardenBoostsPanelComponent>()
                .ExternallyOwned();
            builder.Register<IShowChefGardenBoostsInfoPopupCommand, ShowChefGardenBoostsInfoPopupCommand>();
            builder.Register<IChefGardenBoostsInfoPopup, ChefGardenBoostsInfoPopup>()
                .ExternallyOwned();
            
            // Header controller and its externally owned header component.
            builder.RegisterController<ChefGardenHeaderController>();
            builder.Register<IChefGardenHeaderComponent, ChefGardenHeaderComponent>()
                .ExternallyOwned();

            builder.Register<IChefGardenEmptySpotView, ChefGardenEmptySpotView>()
                .ExternallyOwned();
            // Unlike its neighbours, the multi-selection buttons component is container-managed.
            builder.Register<IChefMultiSelectionButtonsComponent, ChefMultiSelectionButtonsComponent>();
            builder.Register<IChefGardenBoostsPanelPresenter, ChefGardenBoostsPanelPresenter>()
                .ExternallyOwned();
            builder
                .Register<IChefGardenSeedsMenuPresenter, ChefGardenSeedsMenuPresenter>()
                .ExternallyOwned();
            // Tutorial parts: the field and watering tutorial components and their tooltip.
            builder
                .Register<IChefGardenFieldTutorialComponent, ChefGardenFieldTutorialComponent>()
                .ExternallyOwned();
            builder
                .Register<IChefGardenWateringTutorialComponent, ChefGardenWateringTutorialComponent>()
                .ExternallyOwned();
            builder
                .Register<IChefGardenTutorialTooltip, ChefGardenTutorialTooltip>()
                .ExternallyOwned();
            // Scoped to the "ChefGardenPage" tag like the tips producer, so every resolution
            // inside one garden page scope gets the same provider.
            builder.Register<IChefGardenTutorialDataProvider, ChefGardenTutorialDataProvider>()
                .InstancePerMatchingLifetimeScope("ChefGardenPage");
        }
    }
}
