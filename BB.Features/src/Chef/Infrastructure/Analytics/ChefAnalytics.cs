/*
 * Forwards every chef analytics event to one of three sub-reporters that share the same game
 * instrumentation facade and event stream. Impression-style calls, the chef flow notices, and the
 * opening and page-switch timings always go to the impressions reporter. Click calls, and a group
 * of tutorial, garden and popup "shown" events, go through GetUiClicksAnalytics, which picks a
 * reporter by chef id. Ids up to 9 go to the Caribbean cruise click reporter and larger ids go to
 * the standard one. The object has no mutable state, so calls can come in any order and the same
 * routing holds for its whole lifetime.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure.Monitoring;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.GiftCenter.Views;
using EventStream;

namespace BB.Features.Chef.Infrastructure.Analytics
{
    /// <summary>
    /// Implements the impressions and UI clicks interfaces as well as IChefAnalytics, so callers
    /// holding it through any of the three get the same forwarding. Every public method is a
    /// one-line pass-through with the arguments in their declared order. Adding a member to either
    /// sub-interface means adding a forwarder here, and choosing which field or the chef id
    /// selector it goes through.
    /// </summary>
    internal class ChefAnalytics : IChefAnalytics, IChefImpressionsAnalytics, IChefUiClicksAnalytics
    {
        /// <summary>
        /// Click reporter for chef ids of 9 or below; GetUiClicksAnalytics is the only code that
        /// reads it.
        /// </summary>
        private readonly IChefUiClicksAnalytics _caribbeanCruiseUiClicksAnalytics;
        /// <summary>
        /// Click reporter for chef ids above 9, returned by GetUiClicksAnalytics whenever the id
        /// check fails.
        /// </summary>
        private readonly IChefUiClicksAnalytics _uiClicksAnalytics;
        /// <summary>
        /// Single impressions reporter used no matter what the chef id is, so events sent through
        /// it are never split by id.
        /// </summary>
        private readonly IChefImpressionsAnalytics _impressionsAnalytics;

        /// <summary>
        /// Builds its collaborators itself rather than receiving them, so the concrete reporter
        /// types are fixed here and cannot be swapped from outside. All three get the same facade
        /// and event stream instances.
        /// </summary>
        public ChefAnalytics(IGameInstrumentationFacade gameInstrumentationFacade,
            IEventStream eventStream)
        {
            // The three reporters are created eagerly and never replaced. The fields are readonly,
            // and GetUiClicksAnalytics only chooses between existing instances and allocates
            // nothing per call.
            _caribbeanCruiseUiClicksAnalytics = new ChefCaribbeanCruiseUiClicksAnalytics(gameInstrumentationFacade, eventStream);
            _uiClicksAnalytics = new ChefUiClicksAnalytics(gameInstrumentationFacade, eventStream);
            _impressionsAnalytics = new ChefImpressionsAnalytics(gameInstrumentationFacade, eventStream);
        }

        /// <summary>
        /// Impression forwarders from here on call _impressionsAnalytics directly and skip the chef
        /// id selector. A chef id of 5 and one of 500 reach the same reporter.
        /// </summary>
        public void SendCategoryOpenedImpression(int chefId, int category, CookStateType cookState, int tierId)
        {
            _impressionsAnalytics.SendCategoryOpenedImpression(chefId, category, cookState, tierId);
        }

        /// <summary>
        /// Same shape as the category impression, with a dish id in place of the category and the
        /// cook state and tier passed through unchanged.
        /// </summary>
        public void SendDishOpenedImpression(int chefId, int dish, CookStateType cookState, int tierId)
        {
            _impressionsAnalytics.SendDishOpenedImpression(chefId, dish, cookState, tierId);
        }

        /// <summary>
        /// Takes a dish id like the dish impression but goes to a separate reporter method, so
        /// special and regular dish opens are reported apart.
        /// </summary>
        public void SendSpecialOpenedImpression(int chefId, int dish, CookStateType cookState, int tierId)
        {
            _impressionsAnalytics.SendSpecialOpenedImpression(chefId, dish, cookState, tierId);
        }

        /// <summary>
        /// Takes only chef and dish ids, with no cook state or tier, unlike the other dish
        /// impressions above.
        /// </summary>
        public void SendMissingIngredientIndicationShowedImpression(int chefId, int dishId)
        {
            _impressionsAnalytics.SendMissingIngredientIndicationShowedImpression(chefId, dishId);
        }

        /// <summary>
        /// This overload and the next differ only in the tip model type. The compiler picks one
        /// from the argument's static type and both go to matching overloads on the impressions
        /// reporter. Neither takes a chef id, so neither could be routed by the id selector.
        /// </summary>
        public void SendRoomTipOpenedImpression(ChefGardenExternalTipModel tipModel, int cityId, string roundId)
        {
            _impressionsAnalytics.SendRoomTipOpenedImpression(tipModel, cityId, roundId);
        }

        /// <summary>
        /// Dish tip counterpart of the garden tip overload above, with the same city id and round
        /// id arguments.
        /// </summary>
        public void SendRoomTipOpenedImpression(ChefDishExternalTipModel tipModel, int cityId, string roundId)
        {
            _impressionsAnalytics.SendRoomTipOpenedImpression(tipModel, cityId, roundId);
        }

        /// <summary>
        /// Six arguments forwarded positionally. Chef id, dish id, rule id and tier id are all
        /// ints, so reordering them here would still compile but would send values into the wrong
        /// fields.
        /// </summary>
        public void SendCollectPopupTipOpenedImpression(int chefId, int dishId, ChefIndicator indicator, int multiplierPercent, int ruleId, int tierId)
        {
            _impressionsAnalytics.SendCollectPopupTipOpenedImpression(chefId, dishId, indicator, multiplierPercent, ruleId, tierId);
        }

        /// <summary>
        /// Chest-ready impression keyed by chef and tier; the next method has the same signature
        /// and differs only in the reporter method it calls.
        /// </summary>
        public void SendFeaturedDockChestReadyToBeCollected(int chefId, int tierId)
        {
            _impressionsAnalytics.SendFeaturedDockChestReadyToBeCollected(chefId, tierId);
        }

        /// <summary>
        /// Same chef and tier pair as the featured dock variant, reported through its own reporter
        /// method.
        /// </summary>
        public void SendTiersButtonChestReadyToBeCollected(int chefId, int tierId)
        {
            _impressionsAnalytics.SendTiersButtonChestReadyToBeCollected(chefId, tierId);
        }

        /// <summary>
        /// Takes only the chef id and always reaches the impressions reporter, even though several
        /// other leaderboard events further down go through the chef id selector.
        /// </summary>
        public void SendLeaderBoardClosestFriendTipOpened(int chefId)
        {
            _impressionsAnalytics.SendLeaderBoardClosestFriendTipOpened(chefId);
        }

        /// <summary>
        /// City id and round id are passed alongside the chef id here, the same pair the room tip
        /// impressions carry.
        /// </summary>
        public void SendBcsMissionsProgressionTipReadyToCollectImpression(int chefId, int cityId, string roundId)
        {
            _impressionsAnalytics.SendBcsMissionsProgressionTipReadyToCollectImpression(chefId, cityId, roundId);
        }

        /// <summary>
        /// The parameter order is chef, tier, then category, unlike the category impression above
        /// where category comes before tier. Both are ints, so callers must follow this order or
        /// the two values swap silently.
        /// </summary>
        public void SendNewSeedAndSpotAvailableTooltipImpression(int chefId, int tierId, int category)
        {
            _impressionsAnalytics.SendNewSeedAndSpotAvailableTooltipImpression(chefId, tierId, category);
        }

        /// <summary>
        /// From here through the old-user finish popup method, the events are named as impressions
        /// but sit on the UI clicks interface. They therefore go through GetUiClicksAnalytics and
        /// are split by chef id, unlike the impressions above.
        /// </summary>
        public void SendTutorialMakeDishTooltipShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialMakeDishTooltipShowedImpression(chefId);
        }

        public void SendTutorialHowToPlayImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialHowToPlayImpression(chefId);
        }

        public void SendTutorialHowToIngredientsImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialHowToIngredientsImpression(chefId);
        }

        public void SendTutorialMissingIngredientsRequestKitchenImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialMissingIngredientsRequestKitchenImpression(chefId);
        }

        /// <summary>
        /// Routed by chef id like the other tutorial impressions. With chef id 3 this goes to the
        /// Caribbean cruise reporter, and with 12 to the standard one.
        /// </summary>
        public void SendTutorialStartedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialStartedImpression(chefId);
        }

        /// <summary>
        /// Sits between the tutorial impressions and takes the same chef id selector path, although
        /// its name is not tutorial specific.
        /// </summary>
        public void SendSkipChestAppearedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendSkipChestAppearedImpression(chefId);
        }

        public void SendTutorialMenuExplanationShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialMenuExplanationShowedImpression(chefId);
        }

        public void SendTutorialCollectStarterPackShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialCollectStarterPackShowedImpression(chefId);
        }

        public void SendTutorialMakeFirstDishShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialMakeFirstDishShowedImpression(chefId);
        }

        public void SendTutorialCompletedPopupShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialCompletedPopupShowedImpression(chefId);
        }

        /// <summary>
        /// The feature area tutorial impressions that follow each map to their own reporter method
        /// and carry only the chef id.
        /// </summary>
        public void SendTutorialFeatureAreaExplanationShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialFeatureAreaExplanationShowedImpression(chefId);
        }

        public void SendTutorialFeatureAreaGardenShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialFeatureAreaGardenShowedImpression(chefId);
        }

        public void SendTutorialFeatureAreaLeaderBoardShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialFeatureAreaLeaderBoardShowedImpression(chefId);
        }

        public void SendTutorialFeatureAreaMissionsShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialFeatureAreaMissionsShowedImpression(chefId);
        }

        public void SendTutorialFeatureAreaSpecialDishesShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialFeatureAreaSpecialDishesShowedImpression(chefId);
        }

        /// <summary>
        /// Garden tutorial impressions begin here and are also routed through the chef id selector.
        /// </summary>
        public void SendTutorialGardenButtonShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialGardenButtonShowedImpression(chefId);
        }

        public void SendTutorialGardenIngredientIntroductionShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialGardenIngredientIntroductionShowedImpression(chefId);
        }

        public void SendTutorialGardenKeepWateringShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialGardenKeepWateringShowedImpression(chefId);
        }

        public void SendTutorialGardenSeedMenuShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialGardenSeedMenuShowedImpression(chefId);
        }

        public void SendTutorialGardenSeedShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialGardenSeedShowedImpression(chefId);
        }

        public void SendTutorialPlantGardenSpotShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialPlantGardenSpotShowedImpression(chefId);
        }

        public void SendTutorialSelectGardenSpotShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialSelectGardenSpotShowedImpression(chefId);
        }

        public void SendTutorialTierButtonShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialTierButtonShowedImpression(chefId);
        }

        public void SendTutorialWaterGardenShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialWaterGardenShowedImpression(chefId);
        }

        /// <summary>
        /// Garden, ingredient request and stamp card impressions from here to the old-user finish
        /// popup still use the click reporter chosen by chef id.
        /// </summary>
        public void SendGardenShowedWithAtLeastOneReadyToCollectIngredientImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenShowedWithAtLeastOneReadyToCollectIngredientImpression(chefId);
        }

        public void SendGardenUnavailablePopupImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenUnavailablePopupImpression(chefId);
        }

        public void SendGardenSeedPanelOpenedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenSeedPanelOpenedImpression(chefId);
        }

        public void SendGardenSeedRemovePopupShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenSeedRemovePopupShowedImpression(chefId);
        }

        public void SendGardenNewSpotPopupShowedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenNewSpotPopupShowedImpression(chefId);
        }

        public void SendIngredientRequestPopupImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendIngredientRequestPopupImpression(chefId);
        }

        public void SendChefSpecialDishStampCardPopupGiftViewedImpression(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSpecialDishStampCardPopupGiftViewedImpression(chefId);
        }

        /// <summary>
        /// Named as a click but placed among the impression-style methods. It is routed the same
        /// way as its neighbours, through the chef id selector.
        /// </summary>
        public void SendTutorialOldUserFinishPopupAnyButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialOldUserFinishPopupAnyButtonClicked(chefId);
        }

        /// <summary>
        /// Flow notices bypass the chef id selector and always reach the impressions reporter.
        /// </summary>
        public void SendChefFlowNotice(int chefId, ChefFlow flow, ChefFlowAction action)
        {
            _impressionsAnalytics.SendChefFlowNotice(chefId, flow, action);
        }

        /// <summary>
        /// Same as the overload above plus a message string, which goes to the matching
        /// four-argument reporter overload.
        /// </summary>
        public void SendChefFlowNotice(int chefId, ChefFlow flow, ChefFlowAction action, string message)
        {
            _impressionsAnalytics.SendChefFlowNotice(chefId, flow, action, message);
        }

        /// <summary>
        /// Carries the timing and resource counts for one chef opening. The names mark the floats
        /// as seconds, and nothing here converts or checks them.
        /// </summary>
        public void SendChefOpeningAnalytics(
            int chefId, 
            ChefLink chefLink,
            ChefPage openedChefPage,
            ChefOpeningType openingType, 
            bool isTutorialActive, 
            int downloadedResourcesCount, 
            int totalResourcesCount, 
            float resourcesDownloadingDurationSec, 
            float cpuLoadingOperationsDurationSec, 
            float apiRequestsDurationSec,
            float chefOpeningDurationSec)
        {
            // Forwarded positionally in declared order. Several float arguments sit next to each
            // other, so swapping two of them here would compile and send the durations under the
            // wrong names.
            _impressionsAnalytics.SendChefOpeningAnalytics(
                chefId, 
                chefLink, 
                openedChefPage,
                openingType, 
                isTutorialActive, 
                downloadedResourcesCount, 
                totalResourcesCount, 
                resourcesDownloadingDurationSec, 
                cpuLoadingOperationsDurationSec, 
                apiRequestsDurationSec,
                chefOpeningDurationSec);
        }

        /// <summary>
        /// Page switch timings take the same form as the opening call, with from and to pages in
        /// place of link, opening type and tutorial flag.
        /// </summary>
        public void SendPageSwitched(int chefId, 
            ChefPage fromPage,
            ChefPage toPage, 
            int downloadedResourcesCount, 
            int totalResourcesCount, 
            float resourcesDownloadingDurationSec, 
            float cpuLoadingOperationsDurationSec, 
            float apiRequestsDurationSec,
            float durationSec)
        {
            // As with the opening call, the four float durations are passed by position, so their
            // order here must match the reporter's parameter order.
            _impressionsAnalytics.SendPageSwitched(
                chefId, 
                fromPage, 
                toPage, 
                downloadedResourcesCount, 
                totalResourcesCount, 
                resourcesDownloadingDurationSec, 
                cpuLoadingOperationsDurationSec, 
                apiRequestsDurationSec,
                durationSec);
        }

        /// <summary>
        /// Open and close events, unlike the opening timings above, go through the chef id
        /// selector, so the two kinds of open report can reach different reporter instances.
        /// </summary>
        public void SendOpened(int chefId, ChefOpenSource source, ChefIndicator indicator)
        {
            GetUiClicksAnalytics(chefId).SendOpened(chefId, source, indicator);
        }

        /// <summary>
        /// Closing reports the page that was showing, through the click reporter chosen by chef id.
        /// </summary>
        public void SendClosed(int chefId, ChefPage page)
        {
            GetUiClicksAnalytics(chefId).SendClosed(chefId, page);
        }

        /// <summary>
        /// Page opens also go through the chef id selector, while page switch timings go straight
        /// to the impressions reporter.
        /// </summary>
        public void SendPageOpened(int chefId, ChefPage page)
        {
            GetUiClicksAnalytics(chefId).SendPageOpened(chefId, page);
        }

        /// <summary>
        /// Click forwarders from here to the end of the class all pick their reporter with
        /// GetUiClicksAnalytics. The promo flag and cook state are passed unchanged.
        /// </summary>
        public void SendCategoryClicked(int chefId, int category, CookStateType cookState, bool promo)
        {
            GetUiClicksAnalytics(chefId).SendCategoryClicked(chefId, category, cookState, promo);
        }

        public void SendCategorySetClicked(int chefId, int set)
        {
            GetUiClicksAnalytics(chefId).SendCategorySetClicked(chefId, set);
        }

        public void SendSetVideoButtonClicked(int chefId, int set)
        {
            GetUiClicksAnalytics(chefId).SendSetVideoButtonClicked(chefId, set);
        }

        /// <summary>
        /// Only the chef id goes with this event; the reporter gets no dish or reason for the
        /// disabled state.
        /// </summary>
        public void SendDisabledMakeClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendDisabledMakeClicked(chefId);
        }

        /// <summary>
        /// Same argument shape as the category click, with a dish id in place of the category.
        /// </summary>
        public void SendDishInfoClicked(int chefId, int dish, CookStateType cookState, bool promo)
        {
            GetUiClicksAnalytics(chefId).SendDishInfoClicked(chefId, dish, cookState, promo);
        }

        public void SendTutorialCollectStarterPackClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialCollectStarterPackClicked(chefId);
        }

        public void SendTutorialMakeDishClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialMakeDishClicked(chefId);
        }

        public void SendTutorialGardenIngredientGoPlantClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialGardenIngredientGoPlantClicked(chefId);
        }

        public void SendTutorialGardenIngredientLaterClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialGardenIngredientLaterClicked(chefId);
        }

        public void SendTutorialMissingIngredientsRequestPopupClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialMissingIngredientsRequestPopupClicked(chefId);
        }

        public void SendTutorialMakeFirstDishStepDishClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialMakeFirstDishStepDishClicked(chefId);
        }

        public void SendBackClicked(int chefId, ChefPage page)
        {
            GetUiClicksAnalytics(chefId).SendBackClicked(chefId, page);
        }

        public void SendStoreButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendStoreButtonClicked(chefId);
        }

        /// <summary>
        /// Kitchen menu dish clicks carry the same dish, cook state and promo arguments as the dish
        /// info click.
        /// </summary>
        public void SendKitchenMenuDishClicked(int chefId, int dish, CookStateType cookState, bool promo)
        {
            GetUiClicksAnalytics(chefId).SendKitchenMenuDishClicked(chefId, dish, cookState, promo);
        }

        public void SendFirstDishPopupGoToLobbyClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendFirstDishPopupGoToLobbyClicked(chefId);
        }

        public void SendFirstDishPopupOkClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendFirstDishPopupOkClicked(chefId);
        }

        public void SendFirstDishPopupCloseClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendFirstDishPopupCloseClicked(chefId);
        }

        /// <summary>
        /// The chest count is forwarded as given, with no range check here, so zero or negative
        /// values reach the reporter unchanged.
        /// </summary>
        public void SendSkipChestClicked(int chefId, int chestsCount)
        {
            GetUiClicksAnalytics(chefId).SendSkipChestClicked(chefId, chestsCount);
        }

        /// <summary>
        /// Carries the same indicator type that the collect popup tip impression and SendOpened
        /// take.
        /// </summary>
        public void SendTiersButtonClicked(int chefId, ChefIndicator indicator)
        {
            GetUiClicksAnalytics(chefId).SendTiersButtonClicked(chefId, indicator);
        }

        public void SendCloseTiersMapPopupButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendCloseTiersMapPopupButtonClicked(chefId);
        }

        public void SendTiersBenefitsTableButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTiersBenefitsTableButtonClicked(chefId);
        }

        /// <summary>
        /// The tier id is the only extra value passed with the benefit click.
        /// </summary>
        public void SendTierBenefitClicked(int chefId, int tierId)
        {
            GetUiClicksAnalytics(chefId).SendTierBenefitClicked(chefId, tierId);
        }

        /// <summary>
        /// Uses the same selector path as the click events around it.
        /// </summary>
        public void SendHourlyChestFromMainCollected(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendHourlyChestFromMainCollected(chefId);   
        }

        /// <summary>
        /// The step id is passed through as an int, with no check against any set of valid steps
        /// here.
        /// </summary>
        public void SendGoldenPantryTutorialStepClicked(int chefId, int stepId)
        {
            GetUiClicksAnalytics(chefId).SendGoldenPantryTutorialStepClicked(chefId, stepId);
        }

        /// <summary>
        /// The pantry pass button events that follow each take only the chef id and map one to one
        /// onto reporter methods.
        /// </summary>
        public void SendChefPantryPassPickNowButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefPantryPassPickNowButtonClicked(chefId);
        }

        public void SendChefPantryPassPickLaterButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefPantryPassPickLaterButtonClicked(chefId);
        }

        public void SendChefPantryPassPickMoreNowButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefPantryPassPickMoreNowButtonClicked(chefId);
        }

        public void SendChefPantryPassPickMoreLaterButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefPantryPassPickMoreLaterButtonClicked(chefId);
        }

        public void SendChefPantryPassChangePicksButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefPantryPassChangePicksButtonClicked(chefId);
        }

        public void SendChefPantryPassPickNowLastQuestionButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefPantryPassPickNowLastQuestionButtonClicked(chefId);
        }

        public void SendChefPantryPassPickLaterLastQuestionButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefPantryPassPickLaterLastQuestionButtonClicked(chefId);
        }

        public void SendChefPantryPassConfirmationPopupGreatButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefPantryPassConfirmationPopupGreatButtonClicked(chefId);
        }

        /// <summary>
        /// The tab type enum is forwarded as is. The leaderboard click events here are routed by
        /// chef id, unlike the closest friend tip impression, which always uses the impressions
        /// reporter.
        /// </summary>
        public void SendLeaderBoardTabClicked(int chefId, ChefLeaderBoardTabType tabType)
        {
            GetUiClicksAnalytics(chefId).SendLeaderBoardTabClicked(chefId, tabType);
        }

        public void SendLeaderBoardInviteFriendsButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendLeaderBoardInviteFriendsButtonClicked(chefId);
        }

        public void SendLeaderBoardInfoButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendLeaderBoardInfoButtonClicked(chefId);
        }

        public void SendLeaderBoardExitButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendLeaderBoardExitButtonClicked(chefId);
        }

        public void SendLeaderBoardOpenedFromDeepLink(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendLeaderBoardOpenedFromDeepLink(chefId);
        }

        /// <summary>
        /// Records the page the leaderboard was opened from. It is routed like the other
        /// leaderboard click events.
        /// </summary>
        public void SendLeaderBoardOpenedFromPage(int chefId, ChefPage page)
        {
            GetUiClicksAnalytics(chefId).SendLeaderBoardOpenedFromPage(chefId, page);
        }

        public void SendLeaderBoardBannerClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendLeaderBoardBannerClicked(chefId);
        }

        public void SendChefShuffleRulesClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefShuffleRulesClicked(chefId);
        }

        public void SendTutorialIngredientsCollectClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialIngredientsCollectClicked(chefId);
        }

        public void SendTutorialFirstDishCollectClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTutorialFirstDishCollectClicked(chefId);
        }

        /// <summary>
        /// The garden button events from here are separate methods per entry point, kitchen and
        /// menu, each carrying only the chef id.
        /// </summary>
        public void SendGardenButtonFromKitchenClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenButtonFromKitchenClicked(chefId);
        }

        public void SendGardenButtonFromMenuClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenButtonFromMenuClicked(chefId);
        }

        public void SendGardenInfoClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenInfoClicked(chefId);
        }

        public void SendGardenInfoLetsGrowClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenInfoLetsGrowClicked(chefId);
        }

        public void SendGardenSeedPanelSeedInfoClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenSeedPanelSeedInfoClicked(chefId);
        }

        public void SendGardenPlantingPopupPlantClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenPlantingPopupPlantClicked(chefId);
        }

        public void SendGardenSeedPanelSeedPlantClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenSeedPanelSeedPlantClicked(chefId);
        }

        public void SendGardenSeedPanelRemoveClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenSeedPanelRemoveClicked(chefId);
        }

        public void SendGardenSeedInfoPopupRemoveClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenSeedInfoPopupRemoveClicked(chefId);
        }

        public void SendGardenSeedRemovePopupYesClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenSeedRemovePopupYesClicked(chefId);
        }

        public void SendGardenNewSpotPopupGoPlantClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendGardenNewSpotPopupGoPlantClicked(chefId);
        }

        /// <summary>
        /// Page argument handled like SendLeaderBoardOpenedFromPage, through the chef id selector.
        /// </summary>
        public void SendPantryOpenedFromPage(int chefId, ChefPage page)
        {
            GetUiClicksAnalytics(chefId).SendPantryOpenedFromPage(chefId, page);
        }

        public void SendSpecialDishWithDonationsNameplateClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendSpecialDishWithDonationsNameplateClicked(chefId);
        }

        public void SendShuffleDoneShufflingClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendShuffleDoneShufflingClicked(chefId);
        }

        public void SendShuffleDidntUseAnyShufflesImSureClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendShuffleDidntUseAnyShufflesImSureClicked(chefId);
        }

        public void SendShuffleDidntUseSomeShufflesImSureClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendShuffleDidntUseSomeShufflesImSureClicked(chefId);
        }

        public void SendShuffleDidntUseAnyShufflesCloseButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendShuffleDidntUseAnyShufflesCloseButtonClicked(chefId);
        }

        public void SendShuffleDidntUseSomeShufflesCloseButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendShuffleDidntUseSomeShufflesCloseButtonClicked(chefId);
        }

        public void SendClaimMissionRewardsButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendClaimMissionRewardsButtonClicked(chefId);
        }

        public void SendMissionInfoButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendMissionInfoButtonClicked(chefId);
        }

        /// <summary>
        /// The page id and, two methods down, the info popup id are forwarded without validation.
        /// </summary>
        public void SendRulesPageOpened(int chefId, int pageId)
        {
            GetUiClicksAnalytics(chefId).SendRulesPageOpened(chefId, pageId);
        }

        public void SendRulesMainPageOpened(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendRulesMainPageOpened(chefId);
        }

        public void SendRulesInfoPopupOpened(int chefId, int infoPopupId)
        {
            GetUiClicksAnalytics(chefId).SendRulesInfoPopupOpened(chefId, infoPopupId);
        }

        /// <summary>
        /// The banners panel tab type is forwarded unchanged to the selected click reporter.
        /// </summary>
        public void SendFeatureAreaTabClicked(int chefId, BannersPanelTabType tabType)
        {
            GetUiClicksAnalytics(chefId).SendFeatureAreaTabClicked(chefId, tabType);
        }

        public void SendBulkPlantSelectAllClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendBulkPlantSelectAllClicked(chefId);
        }

        public void SendBulkPlantDoneClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendBulkPlantDoneClicked(chefId);
        }

        public void SendChefSendFriendButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSendFriendButtonClicked(chefId);
        }

        public void SendChefSendButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSendButtonClicked(chefId);
        }

        public void SendFriendCenterBarterMenuSend(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendFriendCenterBarterMenuSend(chefId);
        }

        public void SendChefRequestButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefRequestButtonClicked(chefId);
        }

        public void SendIngredientRequestHelpButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendIngredientRequestHelpButtonClicked(chefId);
        }

        public void SendHelpFriendsButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendHelpFriendsButtonClicked(chefId);
        }

        /// <summary>
        /// This and the next method take the same filter type but call different reporter methods,
        /// so send-side and request-side filter changes stay separate.
        /// </summary>
        public void SendIngredientSendFriendsFilterChanged(int chefId, GiftCenterFriendsFilter filter)
        {
            GetUiClicksAnalytics(chefId).SendIngredientSendFriendsFilterChanged(chefId, filter);
        }

        public void SendIngredientRequestFriendsFilterChanged(int chefId, GiftCenterFriendsFilter filter)
        {
            GetUiClicksAnalytics(chefId).SendIngredientRequestFriendsFilterChanged(chefId, filter);
        }

        public void SendRequestFromFriendButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendRequestFromFriendButtonClicked(chefId);
        }

        public void SendRequestViaFacebookButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendRequestViaFacebookButtonClicked(chefId);
        }

        public void SendPantryIngredientClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendPantryIngredientClicked(chefId);
        }

        public void SendPantryPageViewed(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendPantryPageViewed(chefId);
        }

        /// <summary>
        /// Stamp card popup events continue here as clicks, routed by chef id like the stamp card
        /// impression earlier.
        /// </summary>
        public void SendChefSpecialDishStampCardPopupCloseClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSpecialDishStampCardPopupCloseClicked(chefId);
        }

        public void SendChefSpecialDishStampCardPopupVideoButtonClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSpecialDishStampCardPopupVideoButtonClicked(chefId);
        }

        public void SendChefSpecialDishStampCardPopupTimerExitClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSpecialDishStampCardPopupTimerExitClicked(chefId);
        }

        public void SendChefSpecialDishStampCardPopupGiftClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSpecialDishStampCardPopupGiftClicked(chefId);
        }

        public void SendChefSpecialDishStampCardPopupViewFromKitchenClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSpecialDishStampCardPopupViewFromKitchenClicked(chefId);
        }

        public void SendChefSpecialDishStampCardPopupMovingToNextMilestonePopup(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSpecialDishStampCardPopupMovingToNextMilestonePopup(chefId);
        }

        public void SendChefSpecialDishStampCardPopupMilestoneRewardShown(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSpecialDishStampCardPopupMilestoneRewardShown(chefId);
        }

        public void SendChefSpecialDishStampCardPopupViewedFromFeatureArea(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSpecialDishStampCardPopupViewedFromFeatureArea(chefId);
        }

        public void SendChefSpecialDishStampCardPopupAllCookedPopup(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSpecialDishStampCardPopupAllCookedPopup(chefId);
        }

        public void SendChefSpecialDishStampCardPopupSeeIngredientsClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendChefSpecialDishStampCardPopupSeeIngredientsClicked(chefId);
        }

        public void SendTradeOfferTooltipShown(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferTooltipShown(chefId);
        }

        public void SendTradeOfferTooltipClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferTooltipClicked(chefId);
        }

        /// <summary>
        /// The isConfirmed flag is passed as given, so one reporter method covers both the confirm
        /// and the cancel choice.
        /// </summary>
        public void SendTradeOfferTryingToSendIngredientFromTradeOfferConfirmationClicked(int chefId, bool isConfirmed)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferTryingToSendIngredientFromTradeOfferConfirmationClicked(chefId, isConfirmed);
        }

        public void SendTradeOfferTryingToCloseTraderOfferPopupConfirmationClicked(int chefId, bool isConfirmed)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferTryingToCloseTraderOfferPopupConfirmationClicked(chefId, isConfirmed);
        }

        public void SendTradeOfferChooseGiftClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferChooseGiftClicked(chefId);
        }

        public void SendTradeOfferMaybeLaterClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferMaybeLaterClicked(chefId);
        }

        /// <summary>
        /// The ingredients range value is forwarded as given; this and the following trade offer
        /// popup events pass the same int through unchanged.
        /// </summary>
        public void SendTradeOfferChooseRewardPopupGiftClicked(int chefId, int ingredientsRange)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferChooseRewardPopupGiftClicked(chefId, ingredientsRange);
        }

        public void SendTradeOfferChooseRewardPopupNoThanksClicked(int chefId, int ingredientsRange)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferChooseRewardPopupNoThanksClicked(chefId, ingredientsRange);
        }

        /// <summary>
        /// Confirmation flag handled as in the other trade offer confirmation events.
        /// </summary>
        public void SendTradeOfferChooseRewardPopupAreYouSurePopupConfirmationClicked(int chefId, bool isConfirmed)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferChooseRewardPopupAreYouSurePopupConfirmationClicked(chefId, isConfirmed);
        }

        /// <summary>
        /// Named as "shown" but sent through the click reporter chosen by chef id, like the other
        /// trade offer events.
        /// </summary>
        public void SendTradeOfferCongratulationsPopupShown(int chefId, int ingredientsRange)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferCongratulationsPopupShown(chefId, ingredientsRange);
        }

        public void SendTradeOfferCongratulationsPopupCollectClicked(int chefId, int ingredientsRange)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferCongratulationsPopupCollectClicked(chefId, ingredientsRange);
        }

        public void SendTradeOfferIndicationShown(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferIndicationShown(chefId);
        }

        /// <summary>
        /// Last of the click forwarders; it is routed through the selector below like all the
        /// others.
        /// </summary>
        public void SendTradeOfferIndicationClicked(int chefId)
        {
            GetUiClicksAnalytics(chefId).SendTradeOfferIndicationClicked(chefId);
        }

        /// <summary>
        /// Chooses the click reporter from the chef id alone, with no other state involved, so the
        /// same id always yields the same instance.
        /// </summary>
        private IChefUiClicksAnalytics GetUiClicksAnalytics(int chefId)
        {
            // Inclusive threshold: chef id 9 selects the Caribbean cruise reporter and 10 selects
            // the standard one. Zero and negative ids also pass this check and go to the Caribbean
            // cruise reporter, since nothing rejects them first.
            if (chefId <= 9)
                return _caribbeanCruiseUiClicksAnalytics;

            return _uiClicksAnalytics;
        }
    }
}
