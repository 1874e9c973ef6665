/*
 * Turns chef UI clicks into analytics for this variant, where each method writes a fixed action
 * plus named detail keys such as source, page, category, set, dish or chef_tier_id. Each method
 * fills the dictionary from the inherited GetParametersTemplate, adds its own keys, and hands it
 * to SendUiAction together with the matching GeneratedEvents event. Indicators come from
 * ChefIndicatorResolver unless a promo flag overrides them. Page-based methods first call
 * TryResolvePage or their own switch and send nothing for pages they cannot map.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Common;
using EventStream;

namespace BB.Features.Chef.Infrastructure.Analytics
{
    public class ChefCaribbeanCruiseUiClicksAnalytics : ChefUiClicksAnalyticsBase
    {
        /// <summary>
        /// Extra keys set on top of the inherited template; each method writes only the ones its
        /// event needs, so a page close carries page but never category or dish.
        /// </summary>
        private const string SourceParameter = "source";
        private const string PageParameter = "page";
        private const string PreviousPageParameter = "previous_page";
        private const string CategoryParameter = "category";
        private const string CategorySetParameter = "set";
        private const string DishParameter = "dish";
        private const string ChefTierIdParameter = "chef_tier_id";

        public ChefCaribbeanCruiseUiClicksAnalytics(IGameInstrumentationFacade gameInstrumentationFacade,
            IEventStream eventStream) : base(gameInstrumentationFacade, eventStream)
        {
        }

        /// <summary>
        /// These overrides give the base class this variant's event name, open-source labels and
        /// chef id key; ChefUiClicksAnalytics fills the same slots with other strings, such as
        /// restaurantId for the chef id.
        /// </summary>
        protected override string UiClickEventName => "chef";
        protected override string OpenSourceFeatureDock => "FD";
        protected override string OpenSourceInventory => "INVENTORY";
        protected override string OpenSourceDeepLink => "DL";
        protected override string OpenSourceRoomTip => "ROOM_TIP";
        protected override string ChefIdParameter => "chef_id";

        public override void SendOpened(int chefId, ChefOpenSource source, ChefIndicator indicator)
        {
            // The action stays the fixed OpenAction, and the resolved source goes in its own
            // source key instead of being folded into the action text.
            var parameters = GetParametersTemplate(OpenAction, chefId);
            var sourceStr = ResolveSource(source);
            parameters[SourceParameter] = sourceStr;
            // The indicator key is written only for featured dock opens, yet the event stream
            // event always carries the indicator as an int whatever the source.
            if (source == ChefOpenSource.FeaturedDock)
            {
                parameters[IndicatorParameter] = indicator;
            }

            SendUiAction(parameters, GeneratedEvents.CHEF_OPEN_CLICKED(sourceStr, (int) indicator, chefId));
        }

        public override void SendClosed(int chefId, ChefPage page)
        {
            // When TryResolvePage rejects the page, the call ends here and nothing reaches either
            // channel.
            if (!TryResolvePage(page, out var resolvedPage))
            {
                return;
            }

            var parameters = GetParametersTemplate(CloseAction, chefId);
            parameters[PageParameter] = resolvedPage;
            SendUiAction(parameters, GeneratedEvents.CHEF_CLOSE_CLICKED(resolvedPage, chefId));
        }

        public override void SendPageOpened(int chefId, ChefPage page)
        {
            if (!TryResolvePage(page, out var resolvedPage))
            {
                return;
            }

            var parameters = GetParametersTemplate(PageOpenAction, chefId);
            parameters[PageParameter] = resolvedPage;
            SendUiAction(parameters, GeneratedEvents.CHEF_PAGE_OPEN_CLICKED(resolvedPage, chefId));
        }

        public override void SendCategoryClicked(int chefId, int category, CookStateType cookState, bool promo)
        {
            // Promo takes precedence: with promo true the cook state is ignored; otherwise
            // ReadyToCook gives ReadyToBeCooked, AlmostReadyToCook gives AlmostReadyToBeCooked,
            // and any other state gives None.
            var chefIndicator = promo ? ChefIndicator.Promo : ChefIndicatorResolver.ResolveFromCookState(cookState);
            var parameters = GetParametersTemplate(CategoryOpenAction, chefId);
            parameters[CategoryParameter] = category;
            parameters[IndicatorParameter] = chefIndicator;
            SendUiAction(parameters, GeneratedEvents.CHEF_CATEGORY_OPEN_CLICKED(category, (int) chefIndicator, chefId));
        }

        public override void SendCategorySetClicked(int chefId, int set)
        {
            var parameters = GetParametersTemplate(CategorySetOpenAction, chefId);
            parameters[CategorySetParameter] = set;
            SendUiAction(parameters, GeneratedEvents.CHEF_CATEGORY_SET_OPEN_CLICKED(set, chefId));
        }

        public override void SendSetVideoButtonClicked(int chefId, int set)
        {
            var parameters = GetParametersTemplate(VideoButtonSetClickAction, chefId);
            parameters[CategorySetParameter] = set;
            SendUiAction(parameters, GeneratedEvents.CHEF_VIDEO_BUTTON_SET_OPEN_CLICKED(set, chefId));
        }

        public override void SendBackClicked(int chefId, ChefPage page)
        {
            if (!TryResolvePage(page, out var resolvedPage))
            {
                return;
            }

            var parameters = GetParametersTemplate(BackClickedAction, chefId);
            parameters[PageParameter] = resolvedPage;
            SendUiAction(parameters, GeneratedEvents.CHEF_BACK_CLICKED(resolvedPage, chefId));
        }

        public override void SendDishInfoClicked(int chefId, int dish, CookStateType cookState, bool promo)
        {
            // Same promo-first indicator rule as category clicks, so dish info and category clicks
            // report a dish state the same way.
            var chefIndicator = promo ? ChefIndicator.Promo : ChefIndicatorResolver.ResolveFromCookState(cookState);
            var parameters = GetParametersTemplate(DishInfoClickedAction, chefId);
            parameters[DishParameter] = dish;
            parameters[IndicatorParameter] = chefIndicator;
            SendUiAction(parameters, GeneratedEvents.CHEF_DISH_INFO_CLICKED(dish, (int) chefIndicator, chefId));
        }

        public override void SendKitchenMenuDishClicked(int chefId, int dish, CookStateType cookState, bool promo)
        {
            var chefIndicator = promo ? ChefIndicator.Promo : ChefIndicatorResolver.ResolveFromCookState(cookState);
            var parameters = GetParametersTemplate(KitchenMenuDishClickedAction, chefId);
            parameters[DishParameter] = dish;
            parameters[IndicatorParameter] = chefIndicator;
            SendUiAction(parameters,
                GeneratedEvents.CHEF_KITCHEN_MENU_DISH_CLICKED(dish, (int) chefIndicator, chefId));
        }

        public override void SendTierBenefitClicked(int chefId, int tierId)
        {
            var parameters = GetParametersTemplate(TierBenefitClickedAction, chefId);
            // The tier id goes under chef_tier_id here, while the other click class puts it under
            // its generic referenceId key.
            parameters[ChefTierIdParameter] = tierId;
            SendUiAction(parameters, GeneratedEvents.CHEF_TIER_BENEFIT_CLICKED(tierId, chefId));
        }

        public override void SendPantryOpenedFromPage(int chefId, ChefPage page)
        {
            string openedPage;
            // Main and Kitchen both report as PageMain, Undefined is kept but reported as null,
            // and any other page returns early so no event is sent.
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

            var parameters = GetParametersTemplate(ChefInventoryOpenedFromPageAction, chefId);
            // For an Undefined page previous_page is null, both in this dictionary and in the
            // CHEF_INVENTORY_OPENED event.
            parameters[PreviousPageParameter] = openedPage;
            SendUiAction(parameters, GeneratedEvents.CHEF_INVENTORY_OPENED(openedPage, chefId));
        }
    }
}
