/*
 * Turns chef UI clicks into analytics for the default variant, folding source or page text into
 * the action string and putting any item id under one referenceId key. Methods build the
 * dictionary with the inherited GetParametersTemplate, add at most the reference id and indicator,
 * and hand it to SendUiAction with the same GeneratedEvents events as the Caribbean cruise class.
 * So the event stream payloads match across variants and only the dictionary layout differs.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Common;
using EventStream;

namespace BB.Features.Chef.Infrastructure.Analytics
{
    public class ChefUiClicksAnalytics : ChefUiClicksAnalyticsBase
    {
        /// <summary>
        /// The one key used for every item id (category, set, dish or tier), so the action string
        /// is what tells a reader which kind of id it holds.
        /// </summary>
        private const string ReferenceIdParameter = "referenceId";

        public ChefUiClicksAnalytics(IGameInstrumentationFacade gameInstrumentationFacade,
            IEventStream eventStream) : base(gameInstrumentationFacade, eventStream)
        {
        }

        /// <summary>
        /// These overrides give the base class this variant's event name, open-source labels and
        /// chef id key, with restaurantId in place of chef_id.
        /// </summary>
        protected override string UiClickEventName => "chefAction";
        protected override string OpenSourceFeatureDock => "from_feature_dock";
        protected override string OpenSourceInventory => "from_inventory";
        protected override string OpenSourceDeepLink => "from_deep_link";
        protected override string OpenSourceRoomTip => "from_room_tip";
        protected override string ChefIdParameter => "restaurantId";

        public override void SendOpened(int chefId, ChefOpenSource source, ChefIndicator indicator)
        {
            var sourceStr = ResolveSource(source);
            // If ResolveSource returned from_deep_link, the action would read
            // chef_open_from_deep_link; the event stream still gets the bare source string.
            var action = $"chef_open_{sourceStr}";
            var parameters = GetParametersTemplate(action, chefId);
            if (source == ChefOpenSource.FeaturedDock)
            {
                // The indicator key is added only for featured dock opens, though the event stream
                // event carries the indicator for every source.
                parameters[IndicatorParameter] = indicator;
            }

            SendUiAction(parameters, GeneratedEvents.CHEF_OPEN_CLICKED(sourceStr, (int) indicator, chefId));
        }

        public override void SendClosed(int chefId, ChefPage page)
        {
            if (!TryResolvePage(page, out var resolvedPage))
            {
                return;
            }

            // The resolved page is part of the action text, and the dictionary gets no separate
            // page key.
            var action = $"chef_close_{resolvedPage}";
            var parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_CLOSE_CLICKED(resolvedPage, chefId));
        }

        public override void SendPageOpened(int chefId, ChefPage page)
        {
            if (!TryResolvePage(page, out var resolvedPage))
            {
                return;
            }

            var action = $"chef_page_open_{resolvedPage}";
            var parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_PAGE_OPEN_CLICKED(resolvedPage, chefId));
        }

        public override void SendCategoryClicked(int chefId, int category, CookStateType cookState, bool promo)
        {
            var chefIndicator = promo ? ChefIndicator.Promo : ChefIndicatorResolver.ResolveFromCookState(cookState);
            var parameters = GetParametersTemplate(CategoryOpenAction, chefId);
            // The category goes under referenceId, with the promo-first indicator written beside
            // it.
            parameters[ReferenceIdParameter] = category;
            parameters[IndicatorParameter] = chefIndicator;
            SendUiAction(parameters, GeneratedEvents.CHEF_CATEGORY_OPEN_CLICKED(category, (int) chefIndicator, chefId));
        }

        public override void SendCategorySetClicked(int chefId, int set)
        {
            var parameters = GetParametersTemplate(CategorySetOpenAction, chefId);
            parameters[ReferenceIdParameter] = set;
            SendUiAction(parameters, GeneratedEvents.CHEF_CATEGORY_SET_OPEN_CLICKED(set, chefId));
        }

        public override void SendSetVideoButtonClicked(int chefId, int set)
        {
            var parameters = GetParametersTemplate(VideoButtonSetClickAction, chefId);
            parameters[ReferenceIdParameter] = set;
            SendUiAction(parameters, GeneratedEvents.CHEF_VIDEO_BUTTON_SET_OPEN_CLICKED(set, chefId));
        }

        public override void SendBackClicked(int chefId, ChefPage page)
        {
            if (!TryResolvePage(page, out var resolvedPage))
            {
                return;
            }

            var action = $"chef_back_clicked_{resolvedPage}";
            var parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_BACK_CLICKED(resolvedPage, chefId));
        }

        public override void SendDishInfoClicked(int chefId, int dish, CookStateType cookState, bool promo)
        {
            var chefIndicator = promo ? ChefIndicator.Promo : ChefIndicatorResolver.ResolveFromCookState(cookState);
            var parameters = GetParametersTemplate(DishInfoClickedAction, chefId);
            parameters[ReferenceIdParameter] = dish;
            parameters[IndicatorParameter] = chefIndicator;
            SendUiAction(parameters, GeneratedEvents.CHEF_DISH_INFO_CLICKED(dish, (int) chefIndicator, chefId));
        }

        public override void SendKitchenMenuDishClicked(int chefId, int dish, CookStateType cookState, bool promo)
        {
            var chefIndicator = promo ? ChefIndicator.Promo : ChefIndicatorResolver.ResolveFromCookState(cookState);
            var parameters = GetParametersTemplate(KitchenMenuDishClickedAction, chefId);
            parameters[ReferenceIdParameter] = dish;
            parameters[IndicatorParameter] = chefIndicator;
            SendUiAction(parameters,
                GeneratedEvents.CHEF_KITCHEN_MENU_DISH_CLICKED(dish, (int) chefIndicator, chefId));
        }

        public override void SendTierBenefitClicked(int chefId, int tierId)
        {
            var parameters = GetParametersTemplate(TierBenefitClickedAction, chefId);
            // The tier id shares referenceId with category, set and dish ids.
            parameters[ReferenceIdParameter] = tierId;
            SendUiAction(parameters, GeneratedEvents.CHEF_TIER_BENEFIT_CLICKED(tierId, chefId));
        }

        public override void SendPantryOpenedFromPage(int chefId, ChefPage page)
        {
            string openedPage;
            // Main and Kitchen both map to PageMain, Undefined to null, and any other page ends
            // the call with nothing sent.
            switch (page)
            {
                case ChefPage.Main:
                case ChefPage.Kitchen:
                    openedPage = PageMain;
                    break;
                case ChefPage.Garden:
                    openedPage = PageGarden;
                    break;
                case ChefPage.GoldenPantry:
                    openedPage = PageGoldenPantry;
                    break;
                case ChefPage.Undefined:
                    openedPage = null;
                    break;
                default:
                    return;
            }

            // A null page turns into deeplink, giving inventory_open_deeplink, while the event
            // stream event still receives null.
            var action = $"inventory_open_{openedPage ?? "deeplink"}";
            var parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_INVENTORY_OPENED(openedPage, chefId));
        }
    }
}
