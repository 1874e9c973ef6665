/*
 * Registers the pantry page of the chef popup with the container builder. This covers the page and
 * its navigation, the ingredient table and its view-model factory, the pantry-pass tooltip and
 * pass views, the trade-offer popup with its components and service, and the hurry-up and expired
 * pass popups with the commands that show them. Controllers go through RegisterController. Plain
 * services and factories go through Register. Most views, components and popups are also marked
 * ExternallyOwned.
 */
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.IngredientInfoPopup;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Chef.Popup.Pantry.IngredientsTable;
using BB.Features.Chef.Popup.Pantry.PantryPasses;
using BB.Features.Chef.Popup.Pantry.Popups;
using BB.Features.Chef.Popup.Pantry.TradeOffer;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Pantry.Composition
{
    internal class ChefPantryPageModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<ChefPantryPageController>();
            // ExternallyOwned takes disposal of the resolved instance away from the container, so
            // whoever resolves it must dispose it. ChefPantryTableController, for example,
            // disposes its table component itself.
            builder.Register<IChefPantryPage, ChefPantryPage>().ExternallyOwned();
            builder.RegisterController<ChefPantryNavigationController>();
            builder.Register<IChefPantryNavigationComponent, ChefPantryNavigationComponent>();

            builder.RegisterController<ChefPantryTableController>();
            builder.Register<IChefPantryTableViewModelFactory, ChefPantryTableViewModelFactory>();
            // The concrete view is registered without an interface, so consumers must ask for
            // ChefIngredientPantryView directly.
            builder.Register<ChefIngredientPantryView>().ExternallyOwned();

            builder.Register<IChefPantryPassesTooltipView, ChefPantryPassesTooltipView>().ExternallyOwned();
            builder.Register<IChefPantryPassesTooltipComponent, ChefPantryPassesTooltipComponent>().ExternallyOwned();

            builder.Register<ChefPantryPassView>().ExternallyOwned();
            builder.Register<ChefPantryPassBenefitView>().ExternallyOwned();
            builder.Register<IChefPantryTableComponent, ChefPantryTableComponent>().ExternallyOwned();
            builder.Register<IChefPantryRowView, ChefPantryRowView>().ExternallyOwned();

            // The fly-rewards presenter parameter is resolved by the key
            // "ChefFlyCreditsAnimationPresenter" rather than by type alone. Resolving this
            // controller therefore depends on a presenter being registered under that exact key.
            builder.RegisterController<ChefTradeOfferPopupController>()
                .WithParameter(new ResolvedParameter(typeof(IChefFlyRewardsAnimationPresenter), "ChefFlyCreditsAnimationPresenter"));

            builder.RegisterController<ChefPantryButtonsPanelController>();
            builder.RegisterController<ChefPantryNavigationController>();
            builder.RegisterController<ChefPantryPageController>();

            builder.Register<IShowChefPantryPassHurryUpPopupCommand, ShowChefPantryPassHurryUpPopupCommand>();
            builder.Register<IShowChefPantryPassExpiredPopupCommand, ShowChefPantryPassExpiredPopupCommand>();
            builder.Register<IChefPantryButtonsPanelComponent, ChefPantryButtonsPanelComponent>().ExternallyOwned();
            builder.Register<IChefTradeOfferPopup, ChefTradeOfferPopup>().ExternallyOwned();
            // The initializer is bound through the generic interface closed over IChefPantryPage.
            // Only requests for that closed type receive ChefPantryPageControllersInitializer.
            builder.Register<IChefPageControllersInitializer<IChefPantryPage>, ChefPantryPageControllersInitializer>();
            builder.Register<IChefShowTradeOfferPopupFactory, ChefShowTradeOfferPopupFactory>();
            builder.Register<IChefTradeOfferIngredientsComponent, ChefTradeOfferIngredientsComponent>().ExternallyOwned();
            builder.Register<IChefTradeOfferIngredientView, ChefTradeOfferIngredientView>().ExternallyOwned();
            builder.Register<IChefTradeOfferCharacterComponent, ChefTradeOfferCharacterComponent>();
            builder.Register<IChefTradeOfferService, ChefTradeOfferService>();
            builder.Register<IChefPantryPassExpiredPopup, ChefPantryPassExpiredPopup>().ExternallyOwned();
            builder.Register<IChefPantryHurryUpPopup, ChefPantryHurryUpPopup>().ExternallyOwned();
        }
    }
}
