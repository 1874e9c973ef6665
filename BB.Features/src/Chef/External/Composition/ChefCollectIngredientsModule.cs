/*
 * Wires the chef ingredient-collection feature into the container. It registers popup controllers
 * for plain collection, collection from a chest and collection from a chest with shuffle, plus the
 * controllers that show chests and the shuffle summary. Every other registration maps one
 * interface to one implementation, which the container supplies when those controllers and the
 * popup factory are resolved. Load only records these mappings on the builder.
 */
using BB.Features.Chef.External.CollectIngredients;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Chef.External.CollectIngredients.FromChest;
using BB.Features.Chef.External.CollectIngredients.NotFromChest;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.External.Composition {
    internal class ChefCollectIngredientsModule : ICompositionModule {
        public void Load(ContainerBuilder builder) {
            builder.RegisterController<ChefCollectIngredientsPopupController>();
            builder.RegisterController<ChefCollectIngredientsFromChestPopupController>();
            builder.RegisterController<ChefCollectIngredientsFromChestWithShufflePopupController>();
            // The generic chest controller is registered twice, once closed over the plain chests
            // group model and once over the shuffle variant, so each chest popup flavour gets its
            // own controller type.
            builder.RegisterController<ChefShowChestsController<ChefChestsGroupModel>>();
            builder.RegisterController<ChefShowChestsController<ChefChestsGroupWithShuffleModel>>();
            builder.RegisterController<ChefShufflesSummaryController>();
            
            // These shared services are the popup factory, the two shuffle request commands, the
            // shuffle dynamic config and the commands that open the shuffle rules and confirmation
            // popups; none of them is marked ExternallyOwned.
            builder.Register<IChefCollectIngredientsPopupFactory, ChefCollectIngredientsPopupFactory>();
            builder.Register<IRequestChefIngredientShuffleCommand, RequestChefIngredientShuffleCommand>();
            builder.Register<IRequestChefIngredientShuffleStepCommand, RequestChefIngredientShuffleStepCommand>();
            builder.Register<IChefShufflesDynamicConfig, ChefShufflesDynamicConfig>();
            builder.Register<IShowShuffleRulesPopupCommand, ShowShuffleRulesPopupCommand>();
            builder.Register<IShowShuffleConfirmationPopupCommand, ShowShuffleConfirmationPopupCommand>();
            // From here on, views, popups and UI components are mostly marked ExternallyOwned, so
            // their lifetime is left to whoever obtains them rather than to the container.
            builder.Register<IChefIngredientShuffleComponent, ChefIngredientShuffleComponent>().ExternallyOwned();
            builder.Register<IChefCollectIngredientsPopup, ChefCollectIngredientsPopup>().ExternallyOwned();
            builder.Register<IChefCollectIngredientsOneScreenComponent, ChefCollectIngredientsOneScreenComponent>().ExternallyOwned();
            builder.Register<IChefCollectIngredientsComponent, ChefCollectIngredientsComponent>().ExternallyOwned();
            builder.Register<IChefIngredientCollectedView, ChefIngredientCollectedView>().ExternallyOwned();
            builder.Register<IChefIngredientCollectedFlyingView, ChefIngredientCollectedFlyingView>().ExternallyOwned();
            builder.Register<IChefIngredientSummaryView, ChefIngredientSummaryView>().ExternallyOwned();
            builder.Register<IChefCollectIngredientsFromChestPopup, ChefCollectIngredientsFromChestPopup>().ExternallyOwned();
            builder.Register<IChefCollectIngredientsFromChestWithShufflePopup, ChefCollectIngredientsFromChestWithShufflePopup>().ExternallyOwned();
            builder.Register<IChefIngredientsChestView, ChefCollectIngredientsChestView>().ExternallyOwned();
            // These three summary components are the exceptions in this block: they are registered
            // without ExternallyOwned, unlike the views and popups around them.
            builder.Register<IChefCollectIngredientsFromChestWithShuffleSummaryComponent, ChefCollectIngredientsFromChestWithShuffleSummaryComponent>();
            builder.Register<IChefCollectIngredientsFromChestSummaryComponent, ChefCollectIngredientsFromChestSummaryComponent>();
            builder.Register<IChefCollectIngredientsFromChestSummaryTableComponent, ChefCollectIngredientsFromChestSummaryTableComponent>();
            builder.Register<IChefIngredientCollectedTableItemView, ChefIngredientCollectedTableItemView>().ExternallyOwned();
            builder.Register<IShuffleRulesPopup, ShuffleRulesPopup>().ExternallyOwned();
            builder.Register<IShuffleConfirmationPopup, ShuffleConfirmationPopup>().ExternallyOwned();
        }
    }
}
