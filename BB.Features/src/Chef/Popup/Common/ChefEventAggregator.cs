/*
 * Gathers the chef popup's events into one object: each public readonly field is a separate event
 * source that one part of the popup raises and others subscribe to, so components talk through
 * this shared instance instead of holding references to each other. Every source is created
 * together with the aggregator, and because the fields are readonly a source can never be swapped
 * out from under its subscribers. The class holds no logic of its own; any order between events,
 * such as a request being followed by its result, is kept by the code that raises them. Sources
 * come in plain, payload-carrying, HistoricalEventSource and async kinds, and a handler must match
 * the kind declared.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Main;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Utils;
using Core.Events;
using Core.Utils;
using Facebook.Common;

namespace BB.Features.Chef.Popup.Common
{
    /// <summary>
    /// Parties share events only if they are given the same aggregator instance; a second instance
    /// has its own sources, which are not connected to these.
    /// </summary>
    internal class ChefEventAggregator
    {
        /// <summary>
        /// The kitchen lifecycle sources carry no payload, so a handler learns only that the step
        /// happened and must read any state it needs from elsewhere.
        /// </summary>
        public readonly EventSource KitchenOpening = new EventSource();
        public readonly EventSource KitchenOpened = new EventSource();
        public readonly EventSource KitchenCloseRequested = new EventSource();
        public readonly EventSource KitchenClosing = new EventSource();
        public readonly EventSource KitchenClosed = new EventSource();
        /// <summary>
        /// The request carries a DishClickedEvent, while the two outcome sources below carry a
        /// DishModel, so code that turns one into the other has to map between these types.
        /// </summary>
        public readonly EventSource<DishClickedEvent> DishChangeRequested = new EventSource<DishClickedEvent>();
        public readonly EventSource<DishModel> DishChanged = new EventSource<DishModel>();
        public readonly EventSource<DishModel> SameDishClicked = new EventSource<DishModel>();

        /// <summary>
        /// Declared as HistoricalEventSource rather than EventSource, like PageReady,
        /// MainPageNavigationReady, BannersPanelTabReady and LeaderBoardPageShowed; switching any
        /// of these to the plain type changes the class their subscribers work with.
        /// </summary>
        public readonly HistoricalEventSource IngredientsBarReady = new HistoricalEventSource();

        public readonly EventSource IngredientsBarUpdated = new EventSource();
        public readonly EventSource<DishModel> CookingFlowRequested =new EventSource<DishModel>();
        public readonly EventSource CookingFlowTerminated = new EventSource();
        public readonly EventSource CookingFlowEnded = new EventSource();
        public readonly EventSource CookingStarted = new EventSource();
        public readonly EventSource CookingFailed = new EventSource();
        /// <summary>
        /// An AsyncEvent, which is a different type from the AsyncEventSource used for
        /// PlayExtraDishRewardAnimation and UpdateRewards.
        /// </summary>
        public readonly AsyncEvent SwitchHeaderRequested = new AsyncEvent();
        public readonly EventSource ChefDataUpdateRequested = new EventSource();
        public readonly EventSource<ChefDataUpdatedEventMode> ChefDataUpdated = new EventSource<ChefDataUpdatedEventMode>();
        public readonly EventSource TutorialCompleted = new EventSource();

        /// <summary>
        /// Carries a ChefPage, the same type ChefPageModuleController takes to choose which page to
        /// build.
        /// </summary>
        public readonly HistoricalEventSource<ChefPage> PageReady = new HistoricalEventSource<ChefPage>();
        public readonly EventSource MainPageStarted = new EventSource();
        public readonly EventSource GoldenPantryPageStarted = new EventSource();
        public readonly EventSource GardenPageStarted = new EventSource();

        public readonly HistoricalEventSource MainPageNavigationReady = new HistoricalEventSource();

        public readonly EventSource SpecialDishExpired = new EventSource();
        public readonly EventSource ShowSpecialDishSliderRequested = new EventSource();
        public readonly EventSource<ChefLinkAction> ChefActionHandled = new EventSource<ChefLinkAction>();
        public readonly EventSource<int> UnlockedKitchenCategoryClicked = new EventSource<int>();
        public readonly EventSource MenuExpandRequested = new EventSource();
        public readonly EventSource MenuExpanded = new EventSource();
        public readonly EventSource MenuCollapsed = new EventSource();
        public readonly EventSource ExtraDishRewardAnimationStarted = new EventSource();
        /// <summary>
        /// Hands its handlers a CancellationToken, so the raiser can give them a token through
        /// which their animation work can be cancelled.
        /// </summary>
        public readonly AsyncEventSource<System.Threading.CancellationToken> PlayExtraDishRewardAnimation = new AsyncEventSource<System.Threading.CancellationToken>();
        public readonly EventSource MainMenuReady = new EventSource();

        public readonly HistoricalEventSource BannersPanelTabReady = new HistoricalEventSource();

        public readonly EventSource<BannersPanelTabType> FeaturesAreaTabRequested = new EventSource<BannersPanelTabType>();
        public readonly EventSource ShowFeatureAreaMissionTooltipRequested = new EventSource();
        public readonly EventSource GoldenPantryIngredientsBlocked = new EventSource();
        public readonly EventSource GoldenPantryIngredientsUnblocked = new EventSource();
        public readonly EventSource GoldenPantryGlassTableIngredientsScrollStarted = new EventSource();
        public readonly EventSource GoldenPantryGlassTableIngredientsScrollFinished = new EventSource();
        public readonly EventSource GoldenPantryTutorialFinished = new EventSource();
        public readonly EventSource GoldenPantryPageDoorsOpened = new EventSource();
        public readonly EventSource GoldenPantryPageShown = new EventSource();
        public readonly EventSource GoldenPantryPickConfirmationCloseRequested = new EventSource();
        public readonly EventSource PantryPassCheckoutStarted = new EventSource();
        public readonly EventSource StoreOpened = new EventSource();
        public readonly EventSource StoreClosed = new EventSource();
        public readonly EventSource LeaderBoardOpenRequested = new EventSource();
        public readonly EventSource BannersPanelLightSwipeStarted = new EventSource();

        public readonly HistoricalEventSource LeaderBoardPageShowed = new HistoricalEventSource();

        public readonly EventSource LeaderBoardChangeClassAnimationShowed = new EventSource();
        /// <summary>
        /// Raised once the player has seen the tab of the chef class newly entered, so whatever
        /// shows that class's rewards can refresh them; the raiser awaits the handlers.
        /// </summary>
        public readonly AsyncEventSource UpdateRewards = new AsyncEventSource();
        public readonly EventSource MenuCharacterShowRequested = new EventSource();
        public readonly EventSource MenuCharacterHideRequested = new EventSource();
        public readonly EventSource CategoryClosed = new EventSource();
        public readonly EventSource CategoryOpened = new EventSource();
        /// <summary>
        /// Empty and planted garden spots each get a toggle request plus separate selected and
        /// unselected sources, typed by spot kind so a handler for one kind never receives the
        /// other.
        /// </summary>
        public readonly EventSource<ChefGardenEmptySpot> EmptySpotToggleRequested = new EventSource<ChefGardenEmptySpot>();
        public readonly EventSource<ChefGardenEmptySpot> EmptySpotSelected = new EventSource<ChefGardenEmptySpot>();
        public readonly EventSource<ChefGardenEmptySpot> EmptySpotUnselected = new EventSource<ChefGardenEmptySpot>();
        public readonly EventSource<ChefGardenPlantedSpot> PlantedSpotToggleRequested = new EventSource<ChefGardenPlantedSpot>();
        public readonly EventSource<ChefGardenPlantedSpot> PlantedSpotSelected = new EventSource<ChefGardenPlantedSpot>();
        public readonly EventSource<ChefGardenPlantedSpot> PlantedSpotUnselected = new EventSource<ChefGardenPlantedSpot>();
        public readonly EventSource SelectAllEmptySpotsRequested = new EventSource();
        /// <summary>
        /// Carries a sequence rather than a list; if a lazy sequence is passed, each handler that
        /// enumerates it evaluates it again.
        /// </summary>
        public readonly EventSource<IEnumerable<ChefGardenEmptySpot>> AllEmptySpotsUnselected =new EventSource<IEnumerable<ChefGardenEmptySpot>>();
        public readonly EventSource LockedSpotClicked = new EventSource();
        public readonly EventSource SpotPlantingRequested = new EventSource();
        public readonly EventSource GardenWateringMultiplierBoostStarted = new EventSource();
        public readonly EventSource GardenWateringMultiplierBoostFinished = new EventSource();
        public readonly EventSource GardenAutomaticWateringBoostStarted = new EventSource();
        public readonly EventSource GardenAutomaticWateringBoostFinished = new EventSource();
        public readonly EventSource GardenStatusUpdated = new EventSource();
        public readonly EventSource GardenShowNewSeedTooltipRequested = new EventSource();
        public readonly EventSource<ChefGardenTutorialState> GardenTutorialStateUpdated = new EventSource<ChefGardenTutorialState>();
        public readonly EventSource GardenCollectAllIngredientsRequested = new EventSource();
        public readonly EventSource GardenCollectIngredientRequested = new EventSource();
        public readonly EventSource<bool> SwitchBannersPanelClippingRequested = new EventSource<bool>();
        public readonly EventSource<int> IngredientInfoPopupRequested = new EventSource<int>();
        public readonly EventSource IngredientInfoPopupOpened = new EventSource();
        public readonly EventSource IngredientInfoPopupCloseRequested = new EventSource();
        public readonly EventSource TradeOfferPopupShowRequested = new EventSource();
        public readonly EventSource TradeOfferDeclined = new EventSource();
        public readonly EventSource TradeOfferOperationsCompleted = new EventSource();
        /// <summary>
        /// The banner logo requests come in branding and regular pairs, each with a plain form and
        /// a WithAnimation form; none of them carries data.
        /// </summary>
        public readonly EventSource SpecialDishStampCardPopupRequested = new EventSource();
        public readonly EventSource SpecialDishBannerBrandingLogoRequested = new EventSource();
        public readonly EventSource SpecialDishBannerRegularLogoRequested = new EventSource();
        public readonly EventSource SpecialDishBannerBrandingLogoWithAnimationRequested = new EventSource();
        public readonly EventSource SpecialDishBannerRegularLogoWithAnimationRequested = new EventSource();
    }
}
