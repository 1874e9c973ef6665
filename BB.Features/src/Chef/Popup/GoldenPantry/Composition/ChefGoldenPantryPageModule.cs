/*
 * Registers the golden pantry page's services with the container. These cover the page and its
 * controllers, the ingredients table and shelf views, the picked-ingredients pieces and glass
 * table, and the lazy and full menus. They also cover the exit and confirmation popups, the
 * tutorial, the rules popup, the collect-pantry-passes request with its response handler, pass
 * expiration and the pantry passes tooltip. Two services are shared per lifetime scope tagged
 * "ChefGoldenPantryPage", and most page, popup and view types are marked ExternallyOwned.
 */
using BB.Features.Chef.Popup.GoldenPantry.Confirmation;
using BB.Features.Chef.Popup.GoldenPantry.Expiration;
using BB.Features.Chef.Popup.GoldenPantry.Infrastructure;
using BB.Features.Chef.Popup.GoldenPantry.Menu;
using BB.Features.Chef.Popup.GoldenPantry.Navigation;
using BB.Features.Chef.Popup.GoldenPantry.PantryPasses;
using BB.Features.Chef.Popup.GoldenPantry.PickedIngredients;
using BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable;
using BB.Features.Chef.Popup.GoldenPantry.Rules;
using BB.Features.Chef.Popup.GoldenPantry.IngredientsTable;
using BB.Features.Chef.Popup.GoldenPantry.Tutorial;
using BB.Features.Chef.Popup.GoldenPantry.Tutorial.Infra;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.GoldenPantry.Composition
{
    internal class ChefGoldenPantryPageModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // ExternallyOwned leaves disposal of the page, and of the views and popups marked the
            // same way below, to whoever holds them rather than to the container.
            builder.Register<IChefGoldenPantryPage, ChefGoldenPantryPage>()
                .ExternallyOwned();
            builder.RegisterController<ChefGoldenPantryPageController>();
            builder.RegisterController<ChefGoldenPantryNavigationController>();
            // Registrations without a lifetime option use the builder's default lifetime.
            builder.Register<IChefGoldenPantryNavigationComponent, ChefGoldenPantryNavigationComponent>();
            builder.Register<IChefGoldenPantryTableViewModelFactory, ChefGoldenPantryTableViewModelFactory>();
            builder.Register<IChefGoldenPantryTableComponent, ChefGoldenPantryTableComponent>()
                .ExternallyOwned();
            builder.Register<ChefGoldenPantryIngredientView>()
                .ExternallyOwned();
            builder.Register<ChefGoldenPantryShelfView>()
                .ExternallyOwned();
            // There is one manager per scope tagged "ChefGoldenPantryPage", so components resolved
            // inside one page share the same picked-ingredients state. The tag string must match
            // the tag the page scope is created with.
            builder.Register<IChefGoldenPantryPickedIngredientsManager, ChefGoldenPantryPickedIngredientsManager>()
                .InstancePerMatchingLifetimeScope("ChefGoldenPantryPage");
            builder.Register<IChefPickedIngredientsPresenter, ChefPickedIngredientsPresenter>()
                .ExternallyOwned();
            builder.Register<IChefGlassTableComponent, ChefGlassTableComponent>()
                .ExternallyOwned();
            builder.Register<ChefGlassTablePickedIngredientView>()
                .ExternallyOwned();
            builder.RegisterController<ChefGoldenPantryLazyMenuController>();
            builder.Register<IChefGoldenPantryLazyMenuComponent, ChefGoldenPantryLazyMenuComponent>();
            builder.Register<IChefGoldenPantryLazyMenuButtonView, ChefGoldenPantryLazyMenuButtonView>()
                .ExternallyOwned();
            builder.RegisterController<ChefGoldenPantryMenuController>();
            builder.Register<IChefGoldenPantryMenuView, ChefGoldenPantryMenuView>()
                .ExternallyOwned();
            
            builder.RegisterController<GoldenPantryExitConfirmationPopupController>();
            builder.RegisterController<GoldenPantryPickedIngredientsConfirmationPopupController>();
            builder.Register<IGoldenPantryPopupsOpener, GoldenPantryPopupsOpener>();
            builder.Register<IGoldenPantryConfirmPicksPopup, GoldenPantryConfirmPicksPopup>()
                .ExternallyOwned();
            builder.Register<IGoldenPantryWaitASecondPopup, GoldenPantryWaitASecondPopup>()
                .ExternallyOwned();
            builder.Register<IGoldenPantryConfirmPicksIngredientView, GoldenPantryConfirmPicksIngredientView>()
                .ExternallyOwned();
            builder.Register<GoldenPantryConfirmationShelfView>()
                .ExternallyOwned();
            
            builder.RegisterController<GoldenPantryTutorialController>();
            builder.Register<IGoldenPantryTutorialStepsFactory, GoldenPantryTutorialStepsFactory>();
            // This single registration exposes one object under both interfaces, and the tagged
            // scope makes it one instance per page. Anything reported through
            // IGoldenPantryViewsInformer is therefore visible through
            // IGoldenPantryTutorialViewsProvider.
            builder.Register<GoldenPantryTutorialViewsProvider>()
                .As<IGoldenPantryTutorialViewsProvider>()
                .As<IGoldenPantryViewsInformer>()
                .InstancePerMatchingLifetimeScope("ChefGoldenPantryPage");
            
            builder.Register<IOpenGoldenPantryRulesPopupCommand, OpenGoldenPantryRulesPopupCommand>();
            builder.Register<IGoldenPantryRulesPopup, GoldenPantryRulesPopup>()
                .ExternallyOwned();
            
            // The generic ChefApiResponseHandler is closed over
            // CollectPantryPassesIngredientsResponseDto and registered as that DTO's handler, next
            // to the command that issues the request.
            builder.Register<IChefBaseResponseHandler<CollectPantryPassesIngredientsResponseDto>, ChefApiResponseHandler<CollectPantryPassesIngredientsResponseDto>>();
            builder.Register<IRequestCollectPantryPassesIngredientsCommand, RequestCollectPantryPassesIngredientsCommand>();
            builder.RegisterController<ChefPickedIngredientsController>();
            builder.RegisterController<ChefGoldenPantryTableController>();
            // The generic argument ties this initializer to IChefGoldenPantryPage, so it is the
            // one resolved when that page's controllers are initialized.
            builder.Register<IChefPageControllersInitializer<IChefGoldenPantryPage>, ChefGoldenPantryPageControllersInitializer>();
            
            builder.RegisterController<ChefPantryPassExpirationPopupController>();
            builder.Register<IChefPantryPassExpirationPopup, ChefPantryPassExpirationPopup>()
                .ExternallyOwned();
            
            builder.RegisterController<ChefGoldenPantryPantryPassesController>();
            builder.Register<IChefGoldenPantryPantryPassesTooltipComponent, ChefGoldenPantryPantryPassesTooltipComponent>()
                .ExternallyOwned();
            builder.Register<ChefPantryPassView>()
                .ExternallyOwned();
            builder.Register<ChefPantryPassBenefitView>()
                .ExternallyOwned();
            // Unlike the presenter and views registered near it, this one is not marked
            // ExternallyOwned, so the container's default ownership applies.
            builder.Register<IChefPickedIngredientsComponent, ChefPickedIngredientsComponent>();
        }
    }
}
