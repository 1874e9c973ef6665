/*
 * Records chef impressions and loading metrics. Most impressions build a fresh dictionary from
 * GetParametersTemplate, with the action and chef id, plus chef_tier_id when the three-argument
 * overload is used. Extra keys are added and SendImpression pushes it to the instrumentation
 * facade under one event name, then sends the matching GeneratedEvents event to the event stream.
 * Opening duration, page switches and flow notices skip the facade and go only to the event
 * stream. Indicators are resolved through ChefIndicatorResolver or fixed per method.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure.Monitoring;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Common;
using BB.Features.FeaturedDocks.Models;
using BB.Utils;
using EventStream;

namespace BB.Features.Chef.Infrastructure.Analytics
{
    internal class ChefImpressionsAnalytics : IChefImpressionsAnalytics
    {
        /// <summary>
        /// Every dictionary-based impression goes to the facade under this one name; the action
        /// parameter is what tells them apart.
        /// </summary>
        private const string ImpressionEventName = "chefImpression";
        
        /// <summary>
        /// CategoryOpenAction is shared by category opens and the new seed tooltip, which differ
        /// only in the indicator they carry.
        /// </summary>
        private const string CategoryOpenAction = "chef_category_open";
        private const string DishOpenAction = "chef_dish_open";
        private const string MissingIngredientIndicationShowedAction = "chef_order_ticket_open";
        private const string SpecialOpenAction = "chef_special_open";
        private const string RoomTipOpenAction = "chef_tip_open";
        private const string CollectIngredientsPopupTipOpenAction = "chef_collect_ingredients_popup_tip_open";
        private const string FeaturedDockChestReadyToBeCollectedAction = "tier_chest_feature_dock";
        private const string TiersButtonChestReadyToBeCollectedAction = "tier_chest_dinner";
        private const string ChefLeaderBoardOpenAction = "chef_leader_board_open";
        private const string ChefBcsMissionsProgressionTipReadyToCollectAction = "chef_mission_tip_open";

        /// <summary>
        /// Dictionary keys; chef_id and chef_tier_id match the keys used by the Caribbean cruise
        /// click analytics.
        /// </summary>
        private const string ActionParameter = "action";
        private const string ChefIdParameter = "chef_id";
        private const string IndicatorParameter = "indicator";
        private const string CategoryParameter = "category";
        private const string DishParameter = "dish";
        private const string PercentParameter = "percent";
        private const string RuleIdParameter = "rule_id";
        private const string CityIdParameter = "city_id";
        private const string PlayerRoundIdParameter = "player_round_id";
        private const string ChefTierIdParameter = "chef_tier_id";

        /// <summary>
        /// Both channels are set once in the constructor; SendImpression writes to both, and a few
        /// methods use the event stream alone.
        /// </summary>
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly IEventStream _eventStream;

        public ChefImpressionsAnalytics(IGameInstrumentationFacade gameInstrumentationFacade,
            IEventStream eventStream)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _eventStream = eventStream;
        }

        public void SendCategoryOpenedImpression(int chefId, int category, CookStateType cookState, int tierId)
        {
            // The indicator comes only from cook state here, with no promo override as in click
            // analytics, and the three-argument template adds the tier id.
            var chefIndicator = ChefIndicatorResolver.ResolveFromCookState(cookState);
            var parameters = GetParametersTemplate(CategoryOpenAction, chefId, tierId);
            parameters[CategoryParameter] = category;
            parameters[IndicatorParameter] = chefIndicator;
            SendImpression(
                parameters,
                GeneratedEvents.CHEF_CATEGORY_OPEN_IMPRESSION((int) chefIndicator, chefId));
        }

        public void SendDishOpenedImpression(int chefId, int dish, CookStateType cookState, int tierId)
        {
            var chefIndicator = ChefIndicatorResolver.ResolveFromCookState(cookState);
            var parameters = GetParametersTemplate(DishOpenAction, chefId, tierId);
            parameters[DishParameter] = dish;
            parameters[IndicatorParameter] = chefIndicator;
            SendImpression(
                parameters,
                GeneratedEvents.CHEF_DISH_OPEN_IMPRESSION(dish, (int) chefIndicator, chefId));
        }

        public void SendSpecialOpenedImpression(int chefId, int dish, CookStateType cookState, int tierId)
        {
            var chefIndicator = ChefIndicatorResolver.ResolveFromCookState(cookState);
            var parameters = GetParametersTemplate(SpecialOpenAction, chefId, tierId);
            parameters[DishParameter] = dish;
            parameters[IndicatorParameter] = chefIndicator;
            SendImpression(
                parameters,
                GeneratedEvents.CHEF_SPECIAL_DISH_OPEN_IMPRESSION(dish, (int) chefIndicator, chefId));
        }

        public void SendMissingIngredientIndicationShowedImpression(int chefId, int dishId)
        {
            var parameters = GetParametersTemplate(MissingIngredientIndicationShowedAction, chefId);
            parameters[DishParameter] = dishId;
            // The indicator is fixed to AlmostReadyToBeCooked rather than resolved, and no tier id
            // key is added because the two-argument template is used.
            parameters[IndicatorParameter] = ChefIndicator.AlmostReadyToBeCooked;
            SendImpression(
                parameters,
                GeneratedEvents.CHEF_MISSING_INGREDIENT_INDICATION_SHOWED_IMPRESSION(dishId,
                    (int) ChefIndicator.AlmostReadyToBeCooked, chefId));
        }

        public void SendChefOpeningAnalytics(int chefId, ChefLink chefLink, ChefPage openedChefPage,
            ChefOpeningType openingType, bool isTutorialActive, int downloadedResourcesCount, int totalResourcesCount,
            float resourcesDownloadingDurationSec, float cpuLoadingOperationsDurationSec, float apiRequestsDurationSec,
            float chefOpeningDurationSec)
        {
            // Zero downloaded resources counts as a cache hit: 0 of 12 gives true and 3 of 12
            // gives false; totalResourcesCount is not part of the test.
            var cacheHappened = downloadedResourcesCount == 0;
            var insteadOfMapOpen = openingType == ChefOpeningType.InsteadOfMap;
            // Link and page enums are sent as their ToString names, and nothing goes to the
            // facade.
            _eventStream.SendAsync(
                GeneratedEvents.CHEF_OPENING_DURATION(
                    downloadedResourcesCount,
                    totalResourcesCount,
                    cacheHappened,
                    resourcesDownloadingDurationSec,
                    cpuLoadingOperationsDurationSec,
                    apiRequestsDurationSec,
                    insteadOfMapOpen,
                    isTutorialActive,
                    chefLink.ToString(),
                    openedChefPage.ToString(),
                    chefId,
                    chefOpeningDurationSec)
            );
        }

        public void SendPageSwitched(int chefId, ChefPage fromPage, ChefPage toPage,
            int downloadedResourcesCount, int totalResourcesCount, float resourcesDownloadingDurationSec,
            float cpuLoadingOperationsDurationSec, float apiRequestsDurationSec, float durationSec)
        {
            // Same cache rule as the opening event: any download at all makes cacheHappened false.
            var cacheHappened = downloadedResourcesCount == 0;
            _eventStream.SendAsync(
                GeneratedEvents.CHEF_PAGE_SWITCHED(
                    downloadedResourcesCount,
                    totalResourcesCount,
                    cacheHappened,
                    resourcesDownloadingDurationSec,
                    cpuLoadingOperationsDurationSec,
                    apiRequestsDurationSec,
                    fromPage.ToString(),
                    toPage.ToString(),
                    chefId,
                    durationSec));
        }

        public void SendRoomTipOpenedImpression(ChefGardenExternalTipModel tipModel, int cityId, string roundId)
        {
            // Garden tips have no dish or promo, so the private overload's defaults send 0 for
            // dish, percent and rule id.
            SendRoomTipOpenedImpression(tipModel.ChefId, ChefIndicatorResolver.ResolveFromTip(tipModel), cityId, roundId,
                tipModel.TierId);
        }

        public void SendRoomTipOpenedImpression(ChefDishExternalTipModel tipModel, int cityId, string roundId)
        {
            // Without a promo, percent and rule id fall back to 0 via the null-conditional reads;
            // a promo of 150 percent and rule 7 sends 150 and 7. tipModel.Dish itself is read
            // without a null check.
            SendRoomTipOpenedImpression(tipModel.ChefId, ChefIndicatorResolver.ResolveFromTip(tipModel), cityId, roundId,
                tipModel.TierId, tipModel.Dish.Id, tipModel.Dish.Promo?.Percent ?? 0,
                tipModel.Dish.Promo?.RuleId ?? 0);
        }

        public void SendCollectPopupTipOpenedImpression(int chefId, int dishId, ChefIndicator indicator,
            int multiplierPercent, int ruleId, int tierId)
        {
            // The percent stays an int in the dictionary but is turned into a string for the event
            // stream event.
            var parameters = GetParametersTemplate(CollectIngredientsPopupTipOpenAction, chefId, tierId);
            parameters[DishParameter] = dishId;
            parameters[IndicatorParameter] = indicator;
            parameters[PercentParameter] = multiplierPercent;
            parameters[RuleIdParameter] = ruleId;
            SendImpression(parameters, GeneratedEvents.CHEF_COLLECT_POPUP_TIP_OPENED_IMPRESSION(
                dishId, (int) indicator, multiplierPercent.ToString(), ruleId, chefId));
        }

        public void SendFeaturedDockChestReadyToBeCollected(int chefId, int tierId)
        {
            // The two-argument template followed by an explicit chef_tier_id gives the same keys
            // the three-argument overload would produce.
            var parameters = GetParametersTemplate(FeaturedDockChestReadyToBeCollectedAction, chefId);
            var indicator = ChefIndicator.TiersHourlyChestReadyToBeCollected;
            parameters[IndicatorParameter] = indicator;
            parameters[ChefTierIdParameter] = tierId;
            SendImpression(parameters,
                GeneratedEvents.CHEF_FEATURED_DOCK_CHEST_READY_TO_BE_COLLECTED_IMPRESSION((int) indicator, tierId,
                    chefId));
        }

        public void SendTiersButtonChestReadyToBeCollected(int chefId, int tierId)
        {
            var parameters = GetParametersTemplate(TiersButtonChestReadyToBeCollectedAction, chefId);
            var indicator = ChefIndicator.TiersHourlyChestReadyToBeCollected;
            parameters[IndicatorParameter] = indicator;
            parameters[ChefTierIdParameter] = tierId;
            SendImpression(parameters,
                GeneratedEvents.CHEF_TIERS_BUTTON_CHEST_READY_TO_BE_COLLECTED_IMPRESSION((int) indicator, tierId,
                    chefId));
        }

        public void SendChefFlowNotice(int chefId, ChefFlow flow, ChefFlowAction action)
        {
            // Flow and action are joined by one space from their ToString names, and the text goes
            // only to the event stream.
            _eventStream.SendAsync(GeneratedEvents.CHEF_FLOW_NOTICE(flow + " " + action, chefId));
        }

        public void SendChefFlowNotice(int chefId, ChefFlow flow, ChefFlowAction action, string message)
        {
            // The message follows after another space; in C# concatenation a null message adds
            // nothing, leaving a trailing space.
            _eventStream.SendAsync(
                GeneratedEvents.CHEF_FLOW_NOTICE(flow + " " + action + " " + message, chefId));
        }

        public void SendLeaderBoardClosestFriendTipOpened(int chefId)
        {
            var parameters = GetParametersTemplate(ChefLeaderBoardOpenAction, chefId);
            const ChefIndicator indicator = ChefIndicator.ClosestFriendTipBubble;
            // The indicator is stored as an int here, while the other impressions put the enum
            // value itself into the dictionary.
            parameters[IndicatorParameter] = (int) indicator;
            SendImpression(parameters,
                GeneratedEvents.CHEF_LEADER_BOARD_CLOSEST_FRIEND_TIP_OPENED((int) indicator, chefId));
        }
        
        public void SendBcsMissionsProgressionTipReadyToCollectImpression(int chefId, int cityId, string roundId)
        {
            var parameters = GetParametersTemplate(ChefBcsMissionsProgressionTipReadyToCollectAction, chefId);
            const ChefIndicator indicator = ChefIndicator.MissionProgressionTipReadyToCollect;
            // City id reaches only the facade dictionary; the event stream event gets the
            // indicator, the round id and the chef id.
            parameters[IndicatorParameter] = indicator;
            parameters[PlayerRoundIdParameter] = roundId;
            parameters[CityIdParameter] = cityId;
            SendImpression(parameters,
                GeneratedEvents.CHEF_BCS_MISSIONS_PROGRESSION_TIP_READY_TO_COLLECT_IMPRESSION((int) indicator,
                    roundId, chefId));
        }
        
        public void SendNewSeedAndSpotAvailableTooltipImpression(int chefId, int tierId, int category)
        {
            // This reuses the category-open action and event, so only the
            // NewSeedAndSpotAvailableTooltip indicator separates it from an ordinary category open
            // impression.
            var parameters = GetParametersTemplate(CategoryOpenAction, chefId, tierId);
            parameters[CategoryParameter] = category;
            var indicator = ChefIndicator.NewSeedAndSpotAvailableTooltip;
            parameters[IndicatorParameter] = indicator;
            SendImpression(parameters,
                GeneratedEvents.CHEF_CATEGORY_OPEN_IMPRESSION((int) indicator, chefId));
        }

        /// <summary>
        /// Shared by both public room tip overloads; optional dish, percent and rule id default to
        /// 0, and city and round id are always written.
        /// </summary>
        private void SendRoomTipOpenedImpression(int chefId, ChefIndicator indicator, int cityId, string roundId, int tierId,
            int dishId = 0, int multiplierPercent = 0, int ruleId = 0)
        {
            var parameters = GetParametersTemplate(RoomTipOpenAction, chefId, tierId);
            parameters[DishParameter] = dishId;
            parameters[IndicatorParameter] = indicator;
            parameters[PercentParameter] = multiplierPercent;
            parameters[RuleIdParameter] = ruleId;
            parameters[CityIdParameter] = cityId;
            parameters[PlayerRoundIdParameter] = roundId;
            SendImpression(parameters, GeneratedEvents.CHEF_ROOM_TIP_OPENED_IMPRESSION(
                dishId, (int) indicator, multiplierPercent.ToString(), ruleId, roundId, chefId));
        }

        /// <summary>
        /// A new dictionary per call, so parameters added by one impression never leak into
        /// another.
        /// </summary>
        private static Dictionary<string, object> GetParametersTemplate(string action, int chefId)
        {
            return new Dictionary<string, object>
            {
                {ActionParameter, action},
                {ChefIdParameter, chefId},
            };
        }

        /// <summary>
        /// Builds on the two-key template and adds chef_tier_id, giving three keys before the
        /// caller adds its own.
        /// </summary>
        private static Dictionary<string, object> GetParametersTemplate(string action, int chefId, int tierId)
        {
            var parameters = GetParametersTemplate(action, chefId);
            parameters[ChefTierIdParameter] = tierId;
            return parameters;
        }

        /// <summary>
        /// The facade gets the call first, then the event is sent to the event stream without being
        /// awaited here.
        /// </summary>
        private void SendImpression(Dictionary<string, object> parameters, Event eventStreamEvent)
        {
            _gameInstrumentationFacade.SendCustomEvent(ImpressionEventName, parameters);
            _eventStream.SendAsync(eventStreamEvent);
        }
    }
}
