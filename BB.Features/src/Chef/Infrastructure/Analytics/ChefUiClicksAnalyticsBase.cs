/*
 * Turns chef feature UI clicks and impressions into analytics events and sends each one to two
 * sinks. Every public Send method picks an action string, usually from a private constant or a
 * lookup table. It builds a fresh parameter dictionary through GetParametersTemplate, pairs it
 * with a matching event from the GeneratedEvents factory, and hands both to SendUiAction.
 * SendUiAction sends the dictionary as a custom event through the instrumentation facade, then
 * posts the stream event. Methods that map an enum or id to an action send nothing for values
 * without a mapping, except the golden pantry step lookup, which throws. Subclasses supply the
 * event name, the chef id key and the open source strings, and ResolveSource and TryResolvePage
 * turn enums into the strings their open, close and page methods report.
 */
using System;
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.GiftCenter.Views;
using EventStream;

namespace BB.Features.Chef.Infrastructure.Analytics
{
    /// <summary>
    /// This class records chef feature UI clicks and impressions. Each public Send method builds an
    /// action dictionary and a matching stream event, then hands both to SendUiAction. Subclasses
    /// supply the custom event name, the chef id key and the open source strings, and they
    /// implement the open, close and page methods.
    /// </summary>
    public abstract class ChefUiClicksAnalyticsBase : IChefUiClicksAnalytics
    {
        /// <summary>
        /// Each private action constant is the text stored under the "action" key for one click or
        /// impression. Changing a value changes what the custom event reports. The stream event
        /// changes too only where the action text is passed into its factory, as in the tutorial,
        /// rules and golden pantry paths. Most other methods pair the constant with a fixed stream
        /// event, so renaming only one side makes the two sinks disagree about the same
        /// interaction.
        /// </summary>
        private const string MakeDisabledAction = "chef_make_disabled";
        private const string StoreButtonClickedAction = "chef_store_button_clicked";
        /// <summary>
        /// Sent by SendSkipChestClicked, which also stores the chest count under the indicator key.
        /// The impression for the skip button appearing is a separate constant further down, so an
        /// appearance and a click are two different actions.
        /// </summary>
        private const string CollectIngredientsFromChestPopupSkipButtonClickedAction = "click_on_chef_chest_skip";
        private const string TutorialGardenIngredientGoPlantClickedAction = "tutorial_go_plant_clicked";
        private const string TutorialGardenIngredientLaterClickedAction = "tutorial_later_clicked";
        private const string TutorialMissingIngredientsRequestPopupAction = "tutorial_friends_center_request_got_it_clicked";
        /// <summary>
        /// Sent through SendTutorialUiClick, so this text also becomes the argument of the shared
        /// tutorial click stream event. There it is the only thing that tells this step apart from
        /// the other tutorial clicks.
        /// </summary>
        private const string TutorialCollectStarterPackClickedAction = "chest_collected_action";
        /// <summary>
        /// Editing this value renames a tutorial click and a tutorial impression together, since
        /// two methods read it.
        /// </summary>
        private const string TutorialMakeDishTooltipShowedAction = "navigated_to_kitchen_action";
        private const string TutorialFirstDishMadeAction = "first_dish_made_action";
        private const string TutorialIngredientsCollectAction = "tutorial_collect_ingredients_click";
        private const string TutorialFirstDishCollectAction = "tutorial_collect_first_dish_click";
        /// <summary>
        /// The go to lobby, ok and close actions for the first dish popup each pair with their own
        /// stream event. Every button on that popup is therefore counted separately in both sinks.
        /// </summary>
        private const string FirstDishPopupGoToLobbyAction = "chef_first_dish_popup_go_to_lobby";
        private const string FirstDishPopupOkAction = "chef_first_dish_popup_ok";
        private const string FirstDishPopupCloseAction = "chef_tutorial_first_dish_popup_close";
        /// <summary>
        /// Sent with the indicator key that SendTiersButtonClicked adds. The close and benefits
        /// table actions that follow carry only the action and chef id.
        /// </summary>
        private const string TiersButtonClickedAction = "tier_button_click";
        private const string CloseTiersMapPopupButtonClickedAction = "tier_close";
        private const string OpenTiersBenefitsTableButtonClickedAction = "tier_benefits_button_click";
        /// <summary>
        /// Each of these pantry pass actions belongs to one Send method that adds nothing beyond
        /// the action and chef id. The now and later choices, including the last question variants,
        /// are separate actions rather than one action with a flag, so each answer is its own value
        /// in both sinks.
        /// </summary>
        private const string ChefPantryPassPickNowClickedAction = "chef_pantry_pass_pick_now_button_clicked";
        private const string ChefPantryPassPickLaterClickedAction = "chef_pantry_pass_pick_later_button_clicked";
        private const string ChefPantryPassPickMoreNowClickedAction = "chef_pantry_pass_pick_more_now_button_clicked";
        private const string ChefPantryPassPickMoreLaterClickedAction = "chef_pantry_pass_pick_more_later_button_clicked";
        private const string ChefPantryPassChangePicksClickedAction = "chef_pantry_pass_change_picks_button_clicked";
        private const string ChefPantryPassPickLaterLastQuestionClickedAction = "chef_pantry_pass_pick_later_last_question_button_clicked";
        private const string ChefPantryPassConfirmationPopupGreatButtonClickedAction = "chef_pantry_pass_confirmation_popup_great_button_clicked";
        private const string ChefPantryPassPickNowLastQuestionClickedAction = "chef_pantry_pass_pick_now_last_question_button_clicked";
        /// <summary>
        /// Chosen by the switch in SendLeaderBoardTabClicked. A tab type outside these three sends
        /// nothing, so a new tab needs both a constant here and a case in that switch before it is
        /// reported.
        /// </summary>
        private const string ChefLeaderBoardGlobalTabClickedAction = "chef_leader_board_global_tab_clicked";
        private const string ChefLeaderBoardFriendsTabClickedAction = "chef_leader_board_friend_tab_clicked";
        private const string ChefLeaderBoardClassTabClickedAction = "chef_leader_board_class_tab_clicked";
        private const string ChefLeaderBoardInviteFriendsButtonClickedAction = "chef_leader_board_invite_clicked";
        private const string ChefLeaderBoardInfoButtonClickedAction = "chef_leader_board_info_clicked";
        private const string ChefLeaderBoardExitButtonClickedAction = "chef_leader_board_exit_clicked";
        /// <summary>
        /// Only the main page and the tiers map page have opened-from-page actions. The deep link
        /// open has its own constant and its own method rather than going through
        /// SendLeaderBoardOpenedFromPage.
        /// </summary>
        private const string ChefLeaderBoardOpenedFromMainPageAction = "chef_leader_board_opening_from_chef_main_page";
        private const string ChefLeaderBoardOpenedFromTiersMapPageAction = "chef_leader_board_opening_from_chef_brigade_page";
        private const string ChefLeaderBoardOpenedFromDeepLinkAction = "chef_leader_board_opening_from_deep_link";
        private const string ChefLeaderBoardBannerClickedAction = "chef_leader_board_banner_clicked";
        /// <summary>
        /// Sent by SendChefShuffleRulesClicked together with the shuffle rules stream event, and
        /// nothing beyond the chef id.
        /// </summary>
        private const string ChefPantryShuffleRulesClickedAction = "chef_shuffle_rules_clicked";
        /// <summary>
        /// The kitchen dish and kitchen menu variants record where the garden button was pressed.
        /// SendGardenButtonFromKitchenClicked sends the dish variant with the FROM_DISH stream
        /// event, and SendGardenButtonFromMenuClicked sends the menu variant.
        /// </summary>
        private const string GardenButtonClickedKitchenDishAction = "garden_click_kitchen_dish";
        private const string GardenButtonClickedKitchenMenuAction = "garden_click_kitchen_menu";
        private const string GardenInfoClickedAction = "garden_info_clicked";
        private const string GardenInfoLetsGrowClickedAction = "garden_info_lets_grow_clicked";
        /// <summary>
        /// The seed panel has separate actions for info, plant and remove, and the seed info popup
        /// has its own remove action. A remove is therefore reported under the place it was started
        /// from, followed by the yes on the remove popup.
        /// </summary>
        private const string GardenSeedsPanelSeedInfoClickedAction = "garden_seedpanel_seed_info_clicked";
        private const string GardenSeedPlantingPopupPlantClickedAction = "garden_seed_planting_popup_plant_clicked";
        private const string GardenSeedsPanelSeedPlantClickedAction = "garden_seedpanel_seed_plant_clicked";
        private const string GardenSeedPanelRemoveClickedAction = "garden_seed_remove_from_seedpanel";
        private const string GardenSeedInfoPopupRemoveClickedAction = "garden_seed_remove_from_info";
        private const string GardenSeedRemovePopupYesClickedAction = "garden_seed_remove_popup_yes_clicked";
        private const string GardenNewSpotPopupGoPlantClickedAction = "garden_new_spot_popup_go_plant_clicked";
        private const string ChefSpecialDishWithDonationsInfoClickedAction = "click_special_dish_with_donation_info_action";
        /// <summary>
        /// These five shuffle actions are the done click and four answers on the
        /// did-not-use-shuffles prompts. The answers are split by whether none or some shuffles
        /// were left and by whether the player confirmed or closed the prompt.
        /// </summary>
        private const string ChefShuffleDoneShufflingClickedAction = "chef_shuffle_done_shuffling";
        private const string ChefShuffleDidntUseAnyShufflesImSureClickedAction = "chef_shuffle_didnt_use_any_shuffles_im_sure";
        private const string ChefShuffleDidntUseSomeShufflesImSureClickedAction = "chef_shuffle_didnt_use_some_shuffles_im_sure";
        private const string ChefShuffleDidntUseAnyShufflesXButtonClickedAction = "chef_shuffle_didnt_use_any_shuffles_x_button";
        private const string ChefShuffleDidntUseSomeShufflesCloseButtonClickedAction = "chef_shuffle_didnt_use_some_shuffles_x_button";
        /// <summary>
        /// The mission claim and info buttons use short action texts without the chef prefix. They
        /// still travel under the same custom event name as every other action here, so queries
        /// must match these exact texts.
        /// </summary>
        private const string ClaimMissionRewardsButtonClickedAction = "mission_claim";
        private const string MissionInfoButtonClickedAction = "mission_info";
        /// <summary>
        /// Picked by the switch in SendFeatureAreaTabClicked. A tab type without a case there sends
        /// nothing.
        /// </summary>
        private const string ChefFeatureAreaSpecialTabClickedAction = "chef_special_dish_tab_clicked";
        private const string ChefFeatureAreaGardenTabClickedAction = "garden_click_tab";
        private const string ChefFeatureAreaLeaderboardTabClickedAction = "chef_leader_board_tab_clicked";
        private const string ChefFeatureAreaMissionTabClickedAction = "mission_tab_clicked";
        /// <summary>
        /// Sent only by SendHourlyChestFromMainCollected, with just the action and chef id and no
        /// count of chests.
        /// </summary>
        private const string HourlyChestCollectedFromMain = "chef_hourly_chest_main_collect";
        /// <summary>
        /// These ingredient request actions cover the help and help-friends buttons, three friend
        /// filter changes and two request routes. The request popup impression is declared further
        /// down with the other impressions.
        /// </summary>
        private const string IngredientRequestHelpButtonClickAction = "ingredient_request_help_button_clicked";
        private const string HelpFriendsButtonClickAction = "help_friends_button_clicked";
        private const string FriendsFilterChangedToAllFriendsAction = "ingredient_request_friends_filter_changed_to_all_friends";
        private const string FriendsFilterChangedToFriendsIGiftedAction = "ingredient_request_friends_filter_changed_to_friends_i_gifted";
        private const string FriendsFilterChangedToHasIngredientAction = "ingredient_request_friends_filter_changed_to_has_ingredient";
        private const string RequestFromFriendButtonClickedAction = "request_from_friend_button_clicked";
        private const string RequestViaFacebookButtonClickedAction = "request_via_facebook_button_clicked";
        /// <summary>
        /// The pantry ingredient click and the pantry page view are separate actions. The page view
        /// is paired with an impression stream event even though it is declared among the click
        /// constants.
        /// </summary>
        private const string PantryIngredientClickedAction = "ingredient_clicked";
        private const string PantryPageViewedAction = "pantry_page_viewed";
        /// <summary>
        /// Trade offer actions come mostly in pairs of opposite answers, such as keep it or send
        /// anyway and stay or leave, and in one and two ingredient variants. The Send methods pick
        /// one of each pair from a bool, or from whether the ingredient range equals 1.
        /// </summary>
        private const string TradeOfferTooltipShownAction = "chef_first_time_trade_offer_tooltip_show";
        private const string TradeOfferTooltipClickedAction = "chef_first_time_trade_offer_tooltip_click";
        private const string TradeOfferTryingToSendIngredientFromTradeOfferKeepItClickedAction = "chef_trying_to_send_ingredient_that_has_a_trade_offer_keep_it";
        private const string TradeOfferTryingToSendIngredientFromTradeOfferSendAnywayClickedAction = "chef_trying_to_send_ingredient_that_has_a_trade_offer_send_anyway";
        private const string TradeOfferTryingToCloseTraderOfferPopupStayClickedAction = "chef_trying_to_close_trader_offer_stay";
        private const string TradeOfferTryingToCloseTraderOfferPopupLeaveClickedAction = "chef_trying_to_close_trader_offer_leave";
        private const string TradeOfferChooseGiftClickedAction = "chef_new_trade_offer_choose_a_gift";
        private const string TradeOfferMaybeLaterClickedAction = "chef_new_trade_offer_maybe_later";
        private const string TradeOffer2IngredientsChooseRewardPopupGiftClickedAction = "chef_trader_2_ingredients_choose_a_reward_popup";
        private const string TradeOffer2IngredientsChooseRewardPopupNoThanksClickedAction = "chef_trader_2_ingredients_choose_a_reward_click_no_thanks";
        private const string TradeOffer1IngredientChooseRewardPopupGiftClickedAction = "chef_trader_1_ingredient_choose_a_reward_popup";
        private const string TradeOffer1IngredientChooseRewardPopupNoThanksClickedAction = "chef_trader_1_ingredient_choose_a_reward_click_no_thanks";
        private const string TradeOfferChooseRewardPopupAreYouSurePopupStayClickedAction = "chef_choose_a_reward_no_thanks_are_you_sure_popup_stay";
        private const string TradeOfferChooseRewardPopupAreYouSurePopupLeaveClickedAction = "chef_choose_a_reward_no_thanks_are_you_sure_popup_leave";
        /// <summary>
        /// The congratulations popup has a shown action and a collect action for each of the one
        /// and two ingredient variants, four constants in all.
        /// </summary>
        private const string TradeOffer2IngredientsCongratulationsPopupShownAction = "chef_2_ingredients_congratulations_popup";
        private const string TradeOffer2IngredientsCongratulationsPopupCollectClickedAction = "chef_2_ingredients_congratulations_popup_collect";
        private const string TradeOffer1IngredientCongratulationsPopupShownAction = "chef_1_ingredients_congratulations_popup";
        private const string TradeOffer1IngredientCongratulationsPopupCollectClickedAction = "chef_1_ingredients_congratulations_popup_collect";
        private const string TradeOfferIndicationShownAction = "chef_trade_offer_indication_show";
        private const string TradeOfferIndicationClickedAction = "chef_trade_offer_indication_click";
        /// <summary>
        /// Bulk plant select all and done are reported as garden seed clicks, with no count of the
        /// seeds involved.
        /// </summary>
        private const string BulkPlantSelectAllClickedAction = "garden_seed_select_all_click";
        private const string BulkPlantDoneClickedAction = "garden_seed_done_click";
        /// <summary>
        /// The send friend, send and barter menu send actions are three distinct button reports.
        /// The barter one is paired with a friend center stream event rather than a chef one.
        /// </summary>
        private const string ChefSendFriendButtonClickedAction = "chef_send_friend_button_clicked";
        private const string ChefSendButtonClickedAction = "chef_send_button_clicked";
        private const string FriendCenterBarterMenuSendAction = "friend_center_barter_menu_send";
        private const string ChefIngredientSendFriendsFilterChangedToAllFriendsAction = "chef_ingredient_send_friends_filter_changed_to_all_friends";
        private const string ChefIngredientSendFriendsFilterChangedToFavoriteTradersAction = "chef_ingredient_send_friends_filter_changed_to_favorite_traders";
        private const string ChefIngredientSendFriendsFilterChangedToCanStoreItInPantryAction = "chef_ingredient_send_friends_filter_changed_to_can_store_it_in_pantry";
        /// <summary>
        /// A plain request button click, reported apart from the ingredient request help buttons
        /// above.
        /// </summary>
        private const string ChefRequestButtonClickedAction = "chef_request_button_clicked";
        /// <summary>
        /// Stamp card actions cover clicks on the popup and views of related popups. All of them go
        /// through SendUiAction with their own stream event. The gift viewed impression is declared
        /// apart, at the end of the list.
        /// </summary>
        private const string ChefSpecialDishStampCardPopupCloseClickedAction = "chef_special_dish_stamp_card_popup_close_clicked";
        private const string ChefSpecialDishStampCardPopupVideoButtonClickedAction = "chef_special_dish_stamp_card_popup_video_clicked";
        private const string ChefSpecialDishStampCardPopupTimerExitClickedAction = "chef_special_dish_stamp_card_timer_popup_exit_clicked";
        private const string ChefSpecialDishStampCardPopupGiftClickedAction = "chef_special_dish_stamp_card_popup_gift_clicked";
        private const string ChefSpecialDishStampCardPopupViewFromKitchenClickedAction = "chef_special_dish_stamp_card_go_from_kitchen_clicked";
        private const string ChefSpecialDishStampCardPopupMovingToNextMilestonePopupAction = "chef_special_dish_stamp_card_moving_to_next_milestone_popup";
        private const string ChefSpecialDishStampCardPopupMilestoneRewardShownAction = "chef_special_dish_stamp_card_milestone_reward";
        private const string ChefSpecialDishStampCardPopupViewedFromComingSoonAction = "chef_special_dish_stamp_card_go_from_coming_soon_clicked";
        private const string ChefSpecialDishStampCardPopupAllCookedPopupViewedAction = "chef_special_dish_stamp_card_all_cooked_popup";
        private const string ChefSpecialDishStampCardPopupSeeIngredientsClickedAction = "chef_special_dish_stamp_card_see_ingredients_clicked";
        /// <summary>
        /// From here on the constants are impressions. This one goes through SendUiAction with its
        /// own stream event. The tutorial ones that follow go through SendTutorialImpression and
        /// share one stream event type.
        /// </summary>
        private const string CollectIngredientsFromChestPopupSkipButtonAppearedAction = "chef_chest_skip_impression";
        private const string TutorialStartedAction = "tutorial_started_action";
        private const string TutorialHowToPlayAction = "tutorial_how_to_play_impression";
        private const string TutorialHowToIngredientsAction = "tutorial_how_to_ingredients_impression";
        private const string TutorialMissingIngredientsRequestKitchenAction = "tutorial_missing_ingredients_impression";
        private const string TutorialOldFinishAnyButtonClickedAction = "tutorial_main_finished_impression";
        /// <summary>
        /// Some tutorial impressions, such as this one, use texts without a tutorial prefix. The
        /// shared tutorial impression event still receives the text exactly as given.
        /// </summary>
        private const string TutorialMenuExplanationAction = "menu_divine_impression";
        private const string TutorialCollectStarterPackAction = "collect_starter_pack_impression";
        private const string TutorialMakeFirstDishAction = "make_first_dish_impression";
        private const string TutorialCompletedPopupShowedAction = "tutorial_completed_popup_showed_impression";
        private const string TutorialFeatureAreaExplanationShowedAction = "tutorial_feature_area_explanation_showed_impression";
        private const string TutorialFeatureAreaGardenShowedAction = "tutorial_feature_area_garden_showed_impression";
        private const string TutorialFeatureAreaLeaderBoardShowedAction = "tutorial_feature_area_leader_board_showed_impression";
        private const string TutorialFeatureAreaMissionsShowedAction = "tutorial_feature_area_missions_showed_impression";
        private const string TutorialFeatureAreaSpecialDishesShowedAction = "tutorial_feature_area_special_dishes_showed_impression";
        private const string TutorialGardenButtonShowedAction = "tutorial_garden_button_showed_impression";
        private const string TutorialGardenIngredientIntroductionShowedAction = "tutorial_garden_ingredient_introduction_showed_impression";
        private const string TutorialGardenKeepWateringShowedAction = "tutorial_garden_keep_watering_showed_impression";
        private const string TutorialGardenSeedMenuShowedAction = "tutorial_garden_seed_menu_showed_impression";
        private const string TutorialGardenSeedShowedAction = "tutorial_garden_seed_showed_impression";
        private const string TutorialPlantGardenSpotShowedAction = "tutorial_plant_garden_spot_showed_impression";
        private const string TutorialSelectGardenSpotShowedAction = "tutorial_select_garden_spot_showed_impression";
        private const string TutorialTierButtonShowedAction = "tutorial_tier_button_showed_impression";
        private const string TutorialWaterGardenShowedAction = "tutorial_water_garden_showed_impression";
        /// <summary>
        /// These garden impressions pair with their own stream events through SendUiAction instead
        /// of the shared tutorial impression path.
        /// </summary>
        private const string GardenWithAtLeastOneReadyToCollectIngredientOpenedAction = "garden_opened_with_at_least_one_ready_to_collect_ingredient_impression";
        private const string GardenIsUnavailablePopupShowedAction = "garden_unavailable_popup_showed_impression";
        private const string GardenSeedsPanelOpenedAction = "garden_seedpanel_opened_impression";
        private const string GardenSeedRemovePopupShowedAction = "garden_seed_remove_popup_showed_impression";
        private const string GardenNewSpotPopupShowedAction = "garden_new_spot_popup_showed_impression";
        /// <summary>
        /// The last two constants are impressions sent through SendUiAction with dedicated stream
        /// events.
        /// </summary>
        private const string IngredientRequestPopupViewedAction = "ingredient_request_popup_viewed";
        private const string ChefSpecialDishStampCardPopupGiftViewedAction = "chef_special_dish_stamp_card_popup_gift_viewed";

        /// <summary>
        /// These are keyed by tutorial step number, starting at 1. Step numbers must match the ids
        /// callers pass in, and keys outside this table make SendGoldenPantryTutorialStepClicked
        /// throw.
        /// </summary>
        private static readonly Dictionary<int, string> GoldenPantryTutorialActions = new Dictionary<int, string>
        {
            { 1, "pantry_pass_tutorial_click_balance_action" },
            { 2, "pantry_pass_tutorial_pick_ingredient_action" },
            { 3, "pantry_pass_tutorial_remove_ingredient_action" },
            { 4, "pantry_pass_tutorial_click_menu_action" },
            { 5, "pantry_pass_tutorial_checkout_action" },
        };

        /// <summary>
        /// These are keyed by rules page index, starting at 0. Unknown indexes are skipped rather
        /// than reported.
        /// </summary>
        private static readonly Dictionary<int, string> RulesPageIds = new Dictionary<int, string>
        {
            { 0, "chef_rules_main" },
            { 1, "chef_rules_earn_ingredient" },
            { 2, "chef_rules_cook_dishes" },
            { 3, "chef_rules_complete_menu" },
        };

        /// <summary>
        /// Only info popup 1 has a name. Lookups for other ids send no event.
        /// </summary>
        private static readonly Dictionary<int, string> RulesInfoPopupIds = new Dictionary<int, string>
        {
            { 1, "chef_rules_rarities_types" },
        };

        /// <summary>
        /// These are the page strings returned by TryResolvePage for subclasses to report.
        /// </summary>
        protected const string PageMain = "main";
        protected const string PageRules = "rules";
        /// <summary>
        /// The pantry page is reported as "inventory", so reports and queries must use that text
        /// rather than the ChefPage member name.
        /// </summary>
        protected const string PagePantry = "inventory";
        protected const string PageGoldenPantry = "golden_pantry";
        protected const string PageLeaderboard = "leaderboard";
        protected const string PageTiersMap = "tiers_map";
        protected const string PageGarden = "garden";

        /// <summary>
        /// This is the dictionary key that holds the action string in every event.
        /// </summary>
        protected const string ActionParameter = "action";
        /// <summary>
        /// This is an optional key. Only some events add it, such as chest skip and tiers button
        /// clicks.
        /// </summary>
        protected const string IndicatorParameter = "indicator";

        /// <summary>
        /// These action strings are for subclass implementations of the abstract open, close and
        /// page methods.
        /// </summary>
        protected const string OpenAction = "chef_open";
        protected const string PageOpenAction = "chef_page_open";
        protected const string CloseAction = "chef_close";
        protected const string CategoryOpenAction = "chef_category_open";
        protected const string CategorySetOpenAction = "chef_category_set_open";
        protected const string VideoButtonSetClickAction = "chef_set_video_click";
        protected const string DishInfoClickedAction = "chef_dish_info_open";
        protected const string BackClickedAction = "chef_back_clicked";
        protected const string KitchenMenuDishClickedAction = "chef_kitchen_menu_dish_clicked";
        protected const string TierBenefitClickedAction = "chef_tier_config_click";

        protected const string ChefInventoryOpenedFromPageAction = "inventory_open";

        /// <summary>
        /// Set once by the constructor and used only by SendUiAction, which calls it first for
        /// every event.
        /// </summary>
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        /// <summary>
        /// Also read only by SendUiAction, after the facade call has returned.
        /// </summary>
        private readonly IEventStream _eventStream;

        /// <summary>
        /// This is the custom event name used for every action sent through SendUiAction.
        /// </summary>
        protected abstract string UiClickEventName { get; }
        /// <summary>
        /// ResolveSource returns each of these four strings for exactly one ChefOpenSource case.
        /// The subclass decides the reported wording.
        /// </summary>
        protected abstract string OpenSourceFeatureDock { get; }
        protected abstract string OpenSourceInventory { get; }
        protected abstract string OpenSourceDeepLink { get; }
        protected abstract string OpenSourceRoomTip { get; }
        /// <summary>
        /// This is the dictionary key under which the chef id is stored in every event.
        /// </summary>
        protected abstract string ChefIdParameter { get; }

        /// <summary>
        /// Both dependencies are stored without checks. A null dependency surfaces only when the
        /// first event is sent.
        /// </summary>
        protected ChefUiClicksAnalyticsBase(
            IGameInstrumentationFacade gameInstrumentationFacade,
            IEventStream eventStream)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _eventStream = eventStream;
        }

        #region Abstract Methods

        /// <summary>
        /// The subclass decides how an open is reported. ResolveSource can turn the source into a
        /// string, but it throws for sources it does not list.
        /// </summary>
        public abstract void SendOpened(int chefId, ChefOpenSource source, ChefIndicator indicator);

        /// <summary>
        /// Close, page open, back and pantry-from-page reports take a ChefPage. TryResolvePage
        /// converts the pages it knows and returns false for the rest, leaving the subclass to
        /// choose whether to skip.
        /// </summary>
        public abstract void SendClosed(int chefId, ChefPage page);

        public abstract void SendPageOpened(int chefId, ChefPage page);

        /// <summary>
        /// Category, dish info and kitchen menu dish reports carry a cook state and a promo flag
        /// that the base template has no keys for. A subclass can add such keys to the dictionary
        /// from GetParametersTemplate before calling SendUiAction.
        /// </summary>
        public abstract void SendCategoryClicked(int chefId, int category, CookStateType cookState, bool promo);

        public abstract void SendCategorySetClicked(int chefId, int set);

        public abstract void SendSetVideoButtonClicked(int chefId, int set);

        public abstract void SendBackClicked(int chefId, ChefPage page);

        public abstract void SendDishInfoClicked(int chefId, int dish, CookStateType cookState, bool promo);

        public abstract void SendKitchenMenuDishClicked(int chefId, int dish, CookStateType cookState, bool promo);

        /// <summary>
        /// A tier benefit report can use the protected TierBenefitClickedAction text as its action.
        /// </summary>
        public abstract void SendTierBenefitClicked(int chefId, int tierId);

        public abstract void SendPantryOpenedFromPage(int chefId, ChefPage page);

        #endregion

        #region UI Click Methods

        /// <summary>
        /// The event name comes from the private constant, and the stream event carries only the
        /// chef id.
        /// </summary>
        public void SendDisabledMakeClicked(int chefId)
        {
            // Example with chefId 7: the custom event gets action "chef_make_disabled" and the
            // subclass chef id key set to 7, and then the stream event built from 7 is posted.
            Dictionary<string, object> parameters = GetParametersTemplate(MakeDisabledAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_MAKE_DISABLED_CLICKED(chefId));
        }

        public void SendFirstDishPopupGoToLobbyClicked(int chefId)
        {
            // This is one of three first dish popup handlers. Each sends its own action and stream
            // event, so the lobby, ok and close choices are counted apart.
            Dictionary<string, object> parameters = GetParametersTemplate(FirstDishPopupGoToLobbyAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_FIRST_DISH_POPUP_GO_TO_LOBBY_CLICKED(chefId));
        }

        public void SendFirstDishPopupOkClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(FirstDishPopupOkAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_FIRST_DISH_POPUP_OK_CLICKED(chefId));
        }

        public void SendFirstDishPopupCloseClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(FirstDishPopupCloseAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_FIRST_DISH_POPUP_CLOSE_CLICKED(chefId));
        }

        /// <summary>
        /// The chest count is attached as the indicator, in addition to the standard action and
        /// chef id keys.
        /// </summary>
        public void SendSkipChestClicked(int chefId, int chestsCount)
        {
            // Example: skipping with chestsCount 3 gives a dictionary of action
            // "click_on_chef_chest_skip", the chef id under the subclass key, and indicator 3.
            Dictionary<string, object> parameters = GetParametersTemplate(
                CollectIngredientsFromChestPopupSkipButtonClickedAction,
                chefId);
            // The boxed int is stored as-is. The stream event receives the same count as its first
            // argument.
            parameters[IndicatorParameter] = chestsCount;
            SendUiAction(parameters, GeneratedEvents.CHEF_CHEST_SKIP_CLICKED(chestsCount, chefId));
        }

        public void SendIngredientRequestHelpButtonClicked(int chefId)
        {
            // The help button here and the help friends button below are reported separately, each
            // with its own action and stream event.
            Dictionary<string, object> parameters = GetParametersTemplate(IngredientRequestHelpButtonClickAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_INGREDIENT_REQUEST_HELP_BUTTON_CLICKED(chefId));
        }

        public void SendHelpFriendsButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(HelpFriendsButtonClickAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_HELP_FRIENDS_BUTTON_CLICKED(chefId));
        }

        /// <summary>
        /// Only All, WhoGiftedMe and CanGetIngredient are reported. Any other filter value returns
        /// early and sends nothing. This send filter uses a different set of members than
        /// SendIngredientRequestFriendsFilterChanged.
        /// </summary>
        public void SendIngredientSendFriendsFilterChanged(int chefId, GiftCenterFriendsFilter filter)
        {
            // Each case that breaks assigns both locals. The default case returns first, so
            // neither local is read unassigned.
            string action;
            Event eventStreamEvent;
            switch (filter)
            {
                case GiftCenterFriendsFilter.All:
                    // Example: switching the send list to All sends
                    // "chef_ingredient_send_friends_filter_changed_to_all_friends" with the
                    // matching all friends stream event.
                    action = ChefIngredientSendFriendsFilterChangedToAllFriendsAction;
                    eventStreamEvent = GeneratedEvents.CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_ALL_FRIENDS(chefId);
                    break;
                case GiftCenterFriendsFilter.WhoGiftedMe:
                    // The WhoGiftedMe filter is reported under the "favorite traders" action name.
                    action = ChefIngredientSendFriendsFilterChangedToFavoriteTradersAction;
                    eventStreamEvent = GeneratedEvents.CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_FAVORITE_TRADERS(chefId);
                    break;
                case GiftCenterFriendsFilter.CanGetIngredient:
                    // The CanGetIngredient filter is reported as "can store it in pantry".
                    action = ChefIngredientSendFriendsFilterChangedToCanStoreItInPantryAction;
                    eventStreamEvent = GeneratedEvents.CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_CAN_STORE_IT_IN_PANTRY(chefId);
                    break;
                default:
                    // Returning here comes before the dictionary is built, so an unmapped filter
                    // leaves both sinks untouched.
                    return;
            }

            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, eventStreamEvent);
        }

        /// <summary>
        /// Only All, WhoIGifted and HasIngredient are reported. Any other filter returns with no
        /// event.
        /// </summary>
        public void SendIngredientRequestFriendsFilterChanged(int chefId, GiftCenterFriendsFilter filter)
        {
            string action;
            Event eventStreamEvent;
            switch (filter)
            {
                case GiftCenterFriendsFilter.All:
                    action = FriendsFilterChangedToAllFriendsAction;
                    eventStreamEvent = GeneratedEvents.CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_ALL_FRIENDS(chefId);
                    break;
                case GiftCenterFriendsFilter.WhoIGifted:
                    action = FriendsFilterChangedToFriendsIGiftedAction;
                    eventStreamEvent = GeneratedEvents.CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_FRIENDS_I_GIFTED(chefId);
                    break;
                case GiftCenterFriendsFilter.HasIngredient:
                    action = FriendsFilterChangedToHasIngredientAction;
                    // The stream event name says "have this ingredient" while the action text says
                    // "has_ingredient". Each sink must be queried by its own name.
                    eventStreamEvent = GeneratedEvents.CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_HAVE_THIS_INGREDIENT(chefId);
                    break;
                default:
                    // An unmapped filter returns here without sending, even one that the send
                    // filter method reports. For example, WhoGiftedMe is reported there and
                    // dropped here.
                    return;
            }

            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, eventStreamEvent);
        }

        public void SendRequestFromFriendButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(RequestFromFriendButtonClickedAction, chefId);
            // Request from friend and the request via button below are two routes for the same
            // request. Each has its own action and stream event.
            SendUiAction(parameters, GeneratedEvents.CHEF_INGREDIENT_REQUEST_FROM_FRIEND_BUTTON_CLICKED(chefId));
        }

        public void SendRequestViaFacebookButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(RequestViaFacebookButtonClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_INGREDIENT_REQUEST_VIA_FACEBOOK_BUTTON_CLICKED(chefId));
        }

        public void SendPantryIngredientClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(PantryIngredientClickedAction, chefId);
            // Neither the pantry ingredient click nor the page view carries the ingredient itself,
            // only the chef id.
            SendUiAction(parameters, GeneratedEvents.CHEF_PANTRY_INGREDIENT_CLICKED(chefId));
        }

        public void SendPantryPageViewed(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(PantryPageViewedAction, chefId);
            // Although grouped with the clicks, this report pairs with an impression stream event.
            SendUiAction(parameters, GeneratedEvents.CHEF_PANTRY_PAGE_IMPRESSION(chefId));
        }

        public void SendTradeOfferTooltipShown(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(TradeOfferTooltipShownAction, chefId);
            // The tooltip shown and tooltip clicked reports are separate, so shown and click
            // counts can be compared per chef.
            SendUiAction(parameters, GeneratedEvents.CHEF_TRADE_OFFER_TOOLTIP_SHOWN(chefId));
        }

        public void SendTradeOfferTooltipClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(TradeOfferTooltipClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_TRADE_OFFER_TOOLTIP_CLICKED(chefId));
        }

        /// <summary>
        /// True means the player chose "send anyway", and false means "keep it".
        /// </summary>
        public void SendTradeOfferTryingToSendIngredientFromTradeOfferConfirmationClicked(int chefId, bool isConfirmed)
        {
            string action;
            Event eventStreamEvent;
            // Example: isConfirmed true selects the send anyway action and stream event, and false
            // selects keep it. Both branches send, so every call produces exactly one pair of
            // events.
            if (isConfirmed)
            {
                action = TradeOfferTryingToSendIngredientFromTradeOfferSendAnywayClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_TRYING_TO_SEND_INGREDIENT_FROM_TRADE_OFFER_SEND_ANYWAY_CLICKED(chefId);
            }
            else
            {
                action = TradeOfferTryingToSendIngredientFromTradeOfferKeepItClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_TRYING_TO_SEND_INGREDIENT_FROM_TRADE_OFFER_KEEP_IT_CLICKED(chefId);
            }

            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, eventStreamEvent);
        }

        /// <summary>
        /// True means the player left the trader popup, and false means they stayed.
        /// </summary>
        public void SendTradeOfferTryingToCloseTraderOfferPopupConfirmationClicked(int chefId, bool isConfirmed)
        {
            string action;
            Event eventStreamEvent;
            // This has the same shape as the send confirmation. Both branches assign both locals,
            // and one pair of events goes out per call.
            if (isConfirmed)
            {
                action = TradeOfferTryingToCloseTraderOfferPopupLeaveClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_TRYING_TO_CLOSE_TRADER_OFFER_POPUP_LEAVE_CLICKED(chefId);
            }
            else
            {
                action = TradeOfferTryingToCloseTraderOfferPopupStayClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_TRYING_TO_CLOSE_TRADER_OFFER_POPUP_STAY_CLICKED(chefId);
            }

            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, eventStreamEvent);
        }

        public void SendTradeOfferChooseGiftClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(TradeOfferChooseGiftClickedAction, chefId);
            // Choose gift and maybe later are the two answers to a new trade offer. They are
            // separate methods rather than one method with a flag.
            SendUiAction(parameters, GeneratedEvents.CHEF_TRADE_OFFER_CHOOSE_GIFT_CLICKED(chefId));
        }

        public void SendTradeOfferMaybeLaterClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(TradeOfferMaybeLaterClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_TRADE_OFFER_MAYBE_LATER_CLICKED(chefId));
        }

        /// <summary>
        /// Any range other than exactly 1 is reported as the two-ingredient variant. That includes
        /// 0, negative values and ranges above 2.
        /// </summary>
        public void SendTradeOfferChooseRewardPopupGiftClicked(int chefId, int ingredientsRange)
        {
            string action;
            Event eventStreamEvent;
            // Example: ingredientsRange 1 sends "chef_trader_1_ingredient_choose_a_reward_popup",
            // and 2, 3 or 0 all send "chef_trader_2_ingredients_choose_a_reward_popup".
            if (ingredientsRange == 1)
            {
                action = TradeOffer1IngredientChooseRewardPopupGiftClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_1_INGREDIENT_CHOOSE_REWARD_POPUP_GIFT_CLICKED(chefId);
            }
            else
            {
                action = TradeOffer2IngredientsChooseRewardPopupGiftClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_2_INGREDIENTS_CHOOSE_REWARD_POPUP_GIFT_CLICKED(chefId);
            }

            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, eventStreamEvent);
        }

        /// <summary>
        /// Any range other than 1 falls into the two-ingredient action, the same as in the
        /// gift-click method.
        /// </summary>
        public void SendTradeOfferChooseRewardPopupNoThanksClicked(int chefId, int ingredientsRange)
        {
            string action;
            Event eventStreamEvent;
            // Example: ingredientsRange 1 reports the one ingredient no thanks, and 2 reports the
            // two ingredient no thanks with its own stream event.
            if (ingredientsRange == 1)
            {
                action = TradeOffer1IngredientChooseRewardPopupNoThanksClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_1_INGREDIENT_CHOOSE_REWARD_POPUP_NO_THANKS_CLICKED(chefId);
            }
            else
            {
                action = TradeOffer2IngredientsChooseRewardPopupNoThanksClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_2_INGREDIENTS_CHOOSE_REWARD_POPUP_NO_THANKS_CLICKED(chefId);
            }

            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, eventStreamEvent);
        }

        /// <summary>
        /// True maps to "leave" and false to "stay".
        /// </summary>
        public void SendTradeOfferChooseRewardPopupAreYouSurePopupConfirmationClicked(int chefId, bool isConfirmed)
        {
            string action;
            Event eventStreamEvent;
            if (isConfirmed)
            {
                action = TradeOfferChooseRewardPopupAreYouSurePopupLeaveClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_CHOOSE_REWARD_POPUP_ARE_YOU_SURE_POPUP_LEAVE_CLICKED(chefId);
            }
            else
            {
                action = TradeOfferChooseRewardPopupAreYouSurePopupStayClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_CHOOSE_REWARD_POPUP_ARE_YOU_SURE_POPUP_STAY_CLICKED(chefId);
            }

            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, eventStreamEvent);
        }

        /// <summary>
        /// Any range other than 1 is reported as the two-ingredient popup.
        /// </summary>
        public void SendTradeOfferCongratulationsPopupShown(int chefId, int ingredientsRange)
        {
            string action;
            Event eventStreamEvent;
            // Example: ingredientsRange 1 sends "chef_1_ingredients_congratulations_popup", and
            // any other value sends "chef_2_ingredients_congratulations_popup".
            if (ingredientsRange == 1)
            {
                action = TradeOffer1IngredientCongratulationsPopupShownAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_1_INGREDIENT_CONGRATULATIONS_POPUP_SHOWN(chefId);
            }
            else
            {
                action = TradeOffer2IngredientsCongratulationsPopupShownAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_2_INGREDIENTS_CONGRATULATIONS_POPUP_SHOWN(chefId);
            }

            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, eventStreamEvent);
        }

        /// <summary>
        /// Any range other than 1 is reported as the two-ingredient collect.
        /// </summary>
        public void SendTradeOfferCongratulationsPopupCollectClicked(int chefId, int ingredientsRange)
        {
            string action;
            Event eventStreamEvent;
            // The test matches the one in the shown method. A popup reported as shown under one
            // variant is collected under the same variant when both calls receive the same range.
            if (ingredientsRange == 1)
            {
                action = TradeOffer1IngredientCongratulationsPopupCollectClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_1_INGREDIENT_CONGRATULATIONS_POPUP_COLLECT_CLICKED(chefId);
            }
            else
            {
                action = TradeOffer2IngredientsCongratulationsPopupCollectClickedAction;
                eventStreamEvent = GeneratedEvents.CHEF_TRADE_OFFER_2_INGREDIENTS_CONGRATULATIONS_POPUP_COLLECT_CLICKED(chefId);
            }

            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, eventStreamEvent);
        }

        public void SendTradeOfferIndicationShown(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(TradeOfferIndicationShownAction, chefId);
            // Indication shown and indication clicked are paired reports with separate actions and
            // stream events.
            SendUiAction(parameters, GeneratedEvents.CHEF_TRADE_OFFER_INDICATION_SHOWN(chefId));
        }

        public void SendTradeOfferIndicationClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(TradeOfferIndicationClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_TRADE_OFFER_INDICATION_CLICKED(chefId));
        }

        /// <summary>
        /// Page ids missing from RulesPageIds, for example 4 or a negative number, are dropped
        /// without error, and no event is sent to either sink.
        /// </summary>
        public void SendRulesPageOpened(int chefId, int pageId)
        {
            // Example: pageId 2 finds "chef_rules_cook_dishes", which is sent as the action and as
            // the stream event argument. pageId 4 fails the lookup and nothing is sent.
            if (RulesPageIds.TryGetValue(pageId, out string rulesPage))
            {
                // The mapped page name itself becomes the "action" value, rather than a fixed
                // action constant.
                Dictionary<string, object> parameters = GetParametersTemplate(rulesPage, chefId);
                SendUiAction(parameters, GeneratedEvents.CHEF_RULES_PAGE_OPENED(rulesPage, chefId));
            }
        }

        public void SendRulesMainPageOpened(int chefId)
        {
            // Page 0 is the key mapped to the main rules page. Changing that key in RulesPageIds
            // would silently stop this event.
            SendRulesPageOpened(chefId, 0);
        }

        /// <summary>
        /// Only popup id 1 is mapped. Any other id, including 0, sends nothing.
        /// </summary>
        public void SendRulesInfoPopupOpened(int chefId, int infoPopupId)
        {
            // Example: infoPopupId 1 sends "chef_rules_rarities_types" to both sinks, as the
            // action and as the stream event argument.
            if (RulesInfoPopupIds.TryGetValue(infoPopupId, out string rulesPopup))
            {
                Dictionary<string, object> parameters = GetParametersTemplate(rulesPopup, chefId);
                SendUiAction(parameters, GeneratedEvents.CHEF_RULES_INFO_POPUP_OPENED(rulesPopup, chefId));
            }
        }

        public void SendStoreButtonClicked(int chefId)
        {
            // This is the same two-sink send as the others, written inline without a local
            // dictionary.
            SendUiAction(GetParametersTemplate(StoreButtonClickedAction, chefId), GeneratedEvents.CHEF_STORE_BUTTON_CLICKED(chefId));
        }

        /// <summary>
        /// The analytics parameter holds the enum value itself, while the stream event receives its
        /// integer cast. The two sinks can therefore serialize the indicator differently.
        /// </summary>
        public void SendTiersButtonClicked(int chefId, ChefIndicator indicator)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(TiersButtonClickedAction, chefId);
            parameters[IndicatorParameter] = indicator;
            SendUiAction(parameters, GeneratedEvents.CHEF_TIERS_BUTTON_CLICKED((int)indicator, chefId));
        }

        public void SendCloseTiersMapPopupButtonClicked(int chefId)
        {
            // Close and benefits table clicks on the tiers map add no indicator, unlike the tiers
            // button above.
            SendUiAction(GetParametersTemplate(CloseTiersMapPopupButtonClickedAction, chefId), GeneratedEvents.CHEF_CLOSE_TIERS_MAP_POPUP_BUTTON_CLICKED(chefId));
        }

        public void SendTiersBenefitsTableButtonClicked(int chefId)
        {
            SendUiAction(GetParametersTemplate(OpenTiersBenefitsTableButtonClickedAction, chefId), GeneratedEvents.CHEF_OPEN_TIERS_BENEFITS_TABLE_BUTTON_CLICKED(chefId));
        }

        public void SendHourlyChestFromMainCollected(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(HourlyChestCollectedFromMain, chefId);
            // Reports the hourly chest collected from the main page. It has no count or indicator
            // key.
            SendUiAction(parameters, GeneratedEvents.CHEF_HOURLY_CHEST_COLLECTED_FROM_MAIN(chefId));
        }

        /// <summary>
        /// The step id is looked up with the indexer, not TryGetValue. Only steps 1 to 5 are
        /// mapped, so any other id, including 0, throws KeyNotFoundException and sends nothing to
        /// either sink.
        /// </summary>
        public void SendGoldenPantryTutorialStepClicked(int chefId, int stepId)
        {
            // The action string is sent as the "action" value and is also passed into the stream
            // event. Both sinks therefore carry the same step label.
            string action = GoldenPantryTutorialActions[stepId];
            // Example: stepId 3 gives "pantry_pass_tutorial_remove_ingredient_action". The
            // dictionary is built only after the lookup succeeds, so a step that throws leaves
            // nothing half sent.
            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_GOLDEN_PANTRY_TUTORIAL_STEP_CLICKED(action, chefId));
        }

        public void SendChefPantryPassPickNowButtonClicked(int chefId)
        {
            // The eight pantry pass methods from here on each map one button to one action and one
            // stream event with no branching, and each adds nothing beyond the chef id.
            Dictionary<string, object> parameters = GetParametersTemplate(ChefPantryPassPickNowClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_PANTRY_PASS_PICK_NOW_BUTTON_CLICKED(chefId));
        }

        public void SendChefPantryPassPickLaterButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefPantryPassPickLaterClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_PANTRY_PASS_PICK_LATER_BUTTON_CLICKED(chefId));
        }

        public void SendChefPantryPassPickMoreNowButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefPantryPassPickMoreNowClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_PANTRY_PASS_PICK_MORE_NOW_BUTTON_CLICKED(chefId));
        }

        public void SendChefPantryPassPickMoreLaterButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefPantryPassPickMoreLaterClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_PANTRY_PASS_PICK_MORE_LATER_BUTTON_CLICKED(chefId));
        }

        public void SendChefPantryPassChangePicksButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefPantryPassChangePicksClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_PANTRY_PASS_CHANGE_PICKS_BUTTON_CLICKED(chefId));
        }

        public void SendChefPantryPassPickLaterLastQuestionButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefPantryPassPickLaterLastQuestionClickedAction, chefId);
            // The last question variants of pick later and pick now are reported apart from the
            // first pick later and pick now buttons.
            SendUiAction(parameters, GeneratedEvents.CHEF_PANTRY_PASS_PICK_LATER_LAST_QUESTION_BUTTON_CLICKED(chefId));
        }

        public void SendChefPantryPassPickNowLastQuestionButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefPantryPassPickNowLastQuestionClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_PANTRY_PASS_PICK_NOW_LAST_QUESTION_BUTTON_CLICKED(chefId));
        }

        public void SendChefPantryPassConfirmationPopupGreatButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefPantryPassConfirmationPopupGreatButtonClickedAction, chefId);
            // The great button on the confirmation popup is reported like the other pantry pass
            // buttons, with only the chef id.
            SendUiAction(parameters, GeneratedEvents.CHEF_PANTRY_PASS_CONFIRMATION_POPUP_GREAT_BUTTON_CLICKED(chefId));
        }

        /// <summary>
        /// Tab types other than Global, Friends and ChefClass are ignored without sending.
        /// </summary>
        public void SendLeaderBoardTabClicked(int chefId, ChefLeaderBoardTabType tabType)
        {
            string action;
            Event eventStreamEvent;
            // Example: ChefLeaderBoardTabType.Friends sends "chef_leader_board_friend_tab_clicked"
            // with the friends tab stream event.
            switch (tabType)
            {
                case ChefLeaderBoardTabType.Global:
                    action = ChefLeaderBoardGlobalTabClickedAction;
                    eventStreamEvent = GeneratedEvents.CHEF_LEADER_BOARD_GLOBAL_TAB_CLICKED(chefId);
                    break;
                case ChefLeaderBoardTabType.Friends:
                    action = ChefLeaderBoardFriendsTabClickedAction;
                    eventStreamEvent = GeneratedEvents.CHEF_LEADER_BOARD_FRIENDS_TAB_CLICKED(chefId);
                    break;
                case ChefLeaderBoardTabType.ChefClass:
                    action = ChefLeaderBoardClassTabClickedAction;
                    eventStreamEvent = GeneratedEvents.CHEF_LEADER_BOARD_CLASS_TAB_CLICKED(chefId);
                    break;
                default:
                    // Any other tab type returns before the dictionary is built, so neither sink
                    // is called.
                    return;
            }

            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, eventStreamEvent);
        }

        public void SendLeaderBoardInviteFriendsButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefLeaderBoardInviteFriendsButtonClickedAction, chefId);
            // The invite, info and exit buttons each report one fixed action with no extra keys.
            SendUiAction(parameters, GeneratedEvents.CHEF_LEADER_BOARD_INVITE_FRIENDS_BUTTON_CLICKED(chefId));
        }

        public void SendLeaderBoardInfoButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefLeaderBoardInfoButtonClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_LEADER_BOARD_INFO_BUTTON_CLICKED(chefId));
        }

        public void SendLeaderBoardExitButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefLeaderBoardExitButtonClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_LEADER_BOARD_EXIT_BUTTON_CLICKED(chefId));
        }

        public void SendLeaderBoardOpenedFromDeepLink(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefLeaderBoardOpenedFromDeepLinkAction, chefId);
            // A deep link open has its own method and action, separate from the page switch below.
            SendUiAction(parameters, GeneratedEvents.CHEF_LEADER_BOARD_OPENED_FROM_DEEP_LINK(chefId));
        }

        /// <summary>
        /// Only Main and TiersMap have an opened-from action. Opens from any other page are not
        /// reported here.
        /// </summary>
        public void SendLeaderBoardOpenedFromPage(int chefId, ChefPage page)
        {
            string action;
            Event eventStreamEvent;
            switch (page)
            {
                // Example: opening from ChefPage.Main sends
                // "chef_leader_board_opening_from_chef_main_page". Opening from ChefPage.Rules
                // reaches default and sends nothing.
                case ChefPage.Main:
                    action = ChefLeaderBoardOpenedFromMainPageAction;
                    eventStreamEvent = GeneratedEvents.CHEF_LEADER_BOARD_OPENED_FROM_MAIN_PAGE(chefId);
                    break;
                case ChefPage.TiersMap:
                    // The tiers map page is reported under the "brigade page" action name.
                    action = ChefLeaderBoardOpenedFromTiersMapPageAction;
                    eventStreamEvent = GeneratedEvents.CHEF_LEADER_BOARD_OPENED_FROM_TIERS_MAP_PAGE(chefId);
                    break;
                default:
                    return;
            }

            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, eventStreamEvent);
        }

        public void SendLeaderBoardBannerClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefLeaderBoardBannerClickedAction, chefId);
            // The banner click has its own action and does not record which page the banner was
            // on.
            SendUiAction(parameters, GeneratedEvents.CHEF_LEADER_BOARD_BANNER_CLICKED(chefId));
        }

        public void SendChefShuffleRulesClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefPantryShuffleRulesClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_SHUFFLE_RULES_CLICKED(chefId));
        }

        public void SendGardenButtonFromKitchenClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(GardenButtonClickedKitchenDishAction, chefId);
            // The kitchen dish action pairs with the FROM_DISH stream event, and the menu action
            // in the next method pairs with FROM_MENU.
            SendUiAction(parameters, GeneratedEvents.CHEF_GARDEN_BUTTON_FROM_DISH_CLICKED(chefId));
        }

        public void SendGardenButtonFromMenuClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(GardenButtonClickedKitchenMenuAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_GARDEN_BUTTON_FROM_MENU_CLICKED(chefId));
        }

        public void SendGardenInfoClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(GardenInfoClickedAction, chefId);
            // The garden info click and the lets grow button on that info view are reported
            // separately.
            SendUiAction(parameters, GeneratedEvents.CHEF_GARDEN_INFO_CLICKED(chefId));
        }

        public void SendGardenInfoLetsGrowClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(GardenInfoLetsGrowClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_GARDEN_INFO_LETS_GROW_CLICKED(chefId));
        }

        public void SendGardenSeedPanelSeedInfoClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(GardenSeedsPanelSeedInfoClickedAction, chefId);
            // The seed panel info click, the planting popup plant click and the seed panel plant
            // click each name a different place in the garden flow.
            SendUiAction(parameters, GeneratedEvents.CHEF_GARDEN_SEEDPANEL_SEED_INFO_CLICKED(chefId));
        }

        public void SendGardenPlantingPopupPlantClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(GardenSeedPlantingPopupPlantClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_GARDEN_SEED_PLANTING_POPUP_PLANT_CLICKED(chefId));
        }

        public void SendGardenSeedPanelSeedPlantClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(GardenSeedsPanelSeedPlantClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_GARDEN_SEEDPANEL_SEED_PLANT_CLICKED(chefId));
        }

        public void SendGardenSeedPanelRemoveClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(GardenSeedPanelRemoveClickedAction, chefId);
            // The three remove reports, from the seed panel, from the seed info popup and the yes
            // on the remove popup, allow a remove flow to be followed step by step.
            SendUiAction(parameters, GeneratedEvents.CHEF_GARDEN_SEEDPANEL_REMOVE_CLICKED(chefId));
        }

        public void SendGardenSeedInfoPopupRemoveClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(GardenSeedInfoPopupRemoveClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_GARDEN_SEED_INFO_POPUP_REMOVE_CLICKED(chefId));
        }

        public void SendGardenSeedRemovePopupYesClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(GardenSeedRemovePopupYesClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_GARDEN_SEED_REMOVE_POPUP_YES_CLICKED(chefId));
        }

        public void SendGardenNewSpotPopupGoPlantClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(GardenNewSpotPopupGoPlantClickedAction, chefId);
            // Go plant on the new spot popup pairs with the new spot popup impression further
            // down.
            SendUiAction(parameters, GeneratedEvents.CHEF_GARDEN_NEW_SPOT_POPUP_GO_PLANT_CLICKED(chefId));
        }

        public void SendSpecialDishWithDonationsNameplateClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefSpecialDishWithDonationsInfoClickedAction, chefId);
            // The nameplate info click reports under the special dish with donation info action.
            SendUiAction(parameters, GeneratedEvents.CHEF_SPECIAL_DISH_WITH_DONATIONS_NAMEPLATE_INFO_CLICKED(chefId));
        }

        public void SendShuffleDoneShufflingClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefShuffleDoneShufflingClickedAction, chefId);
            // The done shuffling click and the four prompt answers below are each one action and
            // one stream event.
            SendUiAction(parameters, GeneratedEvents.CHEF_SHUFFLE_DONE_SHUFFLING_CLICKED(chefId));
        }

        public void SendShuffleDidntUseAnyShufflesImSureClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefShuffleDidntUseAnyShufflesImSureClickedAction,
                chefId);
            // The any and some variants differ in both the action text and the stream event, so
            // the prompt type is visible in both sinks.
            SendUiAction(parameters,
                GeneratedEvents.CHEF_SHUFFLE_DIDNT_USE_ANY_SHUFFLES_IM_SURE_CLICKED(chefId));
        }

        public void SendShuffleDidntUseSomeShufflesImSureClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefShuffleDidntUseSomeShufflesImSureClickedAction,
                chefId);
            SendUiAction(parameters,
                GeneratedEvents.CHEF_SHUFFLE_DIDNT_USE_SOME_SHUFFLES_IM_SURE_CLICKED(chefId));
        }

        public void SendShuffleDidntUseAnyShufflesCloseButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefShuffleDidntUseAnyShufflesXButtonClickedAction,
                chefId);
            // The close button on these prompts is reported as the x button in the action text and
            // as the close button in the stream event name.
            SendUiAction(parameters,
                GeneratedEvents.CHEF_SHUFFLE_DIDNT_USE_ANY_SHUFFLES_CLOSE_BUTTON_CLICKED(chefId));
        }

        public void SendShuffleDidntUseSomeShufflesCloseButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefShuffleDidntUseSomeShufflesCloseButtonClickedAction,
                chefId);
            SendUiAction(parameters,
                GeneratedEvents.CHEF_SHUFFLE_DIDNT_USE_SOME_SHUFFLES_CLOSE_BUTTON_CLICKED(chefId));
        }

        public void SendClaimMissionRewardsButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ClaimMissionRewardsButtonClickedAction, chefId);
            // The claim and info mission reports take only the chef id, not a mission id.
            SendUiAction(parameters,
                GeneratedEvents.CHEF_CLAIM_MISSION_REWARDS_BUTTON_CLICKED(chefId));
        }

        public void SendMissionInfoButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(MissionInfoButtonClickedAction, chefId);
            SendUiAction(parameters,
                GeneratedEvents.CHEF_MISSION_INFO_BUTTON_CLICKED(chefId));
        }

        /// <summary>
        /// Tab types without a case fall out of the switch, and nothing is sent for them.
        /// </summary>
        public void SendFeatureAreaTabClicked(int chefId, BannersPanelTabType tabType)
        {
            switch (tabType)
            {
                // The Slider tab is reported as the special dish tab.
                case BannersPanelTabType.Slider:
                {
                    // Braces around each case give it its own scope, so every case can declare a
                    // local named parameters without a clash.
                    Dictionary<string, object> parameters =
                        GetParametersTemplate(ChefFeatureAreaSpecialTabClickedAction, chefId);
                    SendUiAction(parameters,
                        GeneratedEvents.CHEF_FEATURE_AREA_SPECIAL_TAB_CLICKED(chefId));
                }
                    break;
                case BannersPanelTabType.Garden:
                {
                    // Example: the Garden tab sends "garden_click_tab" with the garden tab stream
                    // event.
                    Dictionary<string, object> parameters =
                        GetParametersTemplate(ChefFeatureAreaGardenTabClickedAction, chefId);
                    SendUiAction(parameters,
                        GeneratedEvents.CHEF_FEATURE_AREA_GARDEN_TAB_CLICKED(chefId));
                }
                    break;
                case BannersPanelTabType.LeaderBoard:
                {
                    Dictionary<string, object> parameters =
                        GetParametersTemplate(ChefFeatureAreaLeaderboardTabClickedAction, chefId);
                    SendUiAction(parameters,
                        GeneratedEvents.CHEF_FEATURE_AREA_LEADERBOARD_TAB_CLICKED(chefId));
                }
                    break;
                // The Mission tab reports "mission_tab_clicked", which has no chef prefix.
                case BannersPanelTabType.Mission:
                {
                    Dictionary<string, object> parameters =
                        GetParametersTemplate(ChefFeatureAreaMissionTabClickedAction, chefId);
                    SendUiAction(parameters,
                        GeneratedEvents.CHEF_FEATURE_AREA_MISSION_TAB_CLICKED(chefId));
                }
                    break;
            }
        }

        public void SendBulkPlantSelectAllClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(BulkPlantSelectAllClickedAction, chefId);
            // Select all and done in bulk planting are reported separately, with no count of the
            // seeds selected.
            SendUiAction(parameters, GeneratedEvents.CHEF_BULK_PLANT_SELECT_ALL_CLICKED(chefId));
        }

        public void SendBulkPlantDoneClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(BulkPlantDoneClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_BULK_PLANT_DONE_CLICKED(chefId));
        }

        public void SendChefSendFriendButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefSendFriendButtonClickedAction, chefId);
            // The send friend and send buttons report different actions, so the two steps of a
            // send can be counted apart.
            SendUiAction(parameters, GeneratedEvents.CHEF_SEND_FRIEND_BUTTON_CLICKED(chefId));
        }

        public void SendChefSendButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefSendButtonClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_SEND_BUTTON_CLICKED(chefId));
        }

        public void SendFriendCenterBarterMenuSend(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(FriendCenterBarterMenuSendAction, chefId);
            // This report uses a friend center stream event rather than a chef one, though the
            // custom event still goes out under UiClickEventName.
            SendUiAction(parameters, GeneratedEvents.FRIEND_CENTER_BARTER_MENU_SEND(chefId));
        }

        public void SendChefRequestButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(ChefRequestButtonClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_REQUEST_BUTTON_CLICKED(chefId));
        }

        public void SendChefSpecialDishStampCardPopupCloseClicked(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(ChefSpecialDishStampCardPopupCloseClickedAction, chefId);
            // Each stamp card method below reports one fixed action with no extra keys. Clicks and
            // popup views share this same shape.
            SendUiAction(parameters, GeneratedEvents.CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_CLOSE_CLICKED(chefId));
        }

        public void SendChefSpecialDishStampCardPopupVideoButtonClicked(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(ChefSpecialDishStampCardPopupVideoButtonClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_VIDEO_CLICKED(chefId));
        }

        public void SendChefSpecialDishStampCardPopupTimerExitClicked(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(ChefSpecialDishStampCardPopupTimerExitClickedAction, chefId);
            // The timer exit action names a timer popup and is separate from the plain close click
            // above.
            SendUiAction(parameters, GeneratedEvents.CHEF_SPECIAL_DISH_STAMP_CARD_TIMER_POPUP_EXIT_CLICKED(chefId));
        }

        public void SendChefSpecialDishStampCardPopupGiftClicked(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(ChefSpecialDishStampCardPopupGiftClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_GIFT_CLICKED(chefId));
        }

        public void SendChefSpecialDishStampCardPopupViewFromKitchenClicked(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(ChefSpecialDishStampCardPopupViewFromKitchenClickedAction, chefId);
            // The view from kitchen method and the viewed from feature area method each report
            // where the stamp card was opened from.
            SendUiAction(parameters, GeneratedEvents.CHEF_SPECIAL_DISH_STAMP_CARD_GO_FROM_KITCHEN_CLICKED(chefId));
        }

        public void SendChefSpecialDishStampCardPopupMovingToNextMilestonePopup(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(ChefSpecialDishStampCardPopupMovingToNextMilestonePopupAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_SPECIAL_DISH_STAMP_CARD_MOVING_TO_NEXT_MILESTONE_POPUP(chefId));
        }

        public void SendChefSpecialDishStampCardPopupMilestoneRewardShown(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(ChefSpecialDishStampCardPopupMilestoneRewardShownAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_SPECIAL_DISH_STAMP_CARD_MILESTONE_REWARD(chefId));
        }

        public void SendChefSpecialDishStampCardPopupViewedFromFeatureArea(int chefId)
        {
            // This method reports the "coming soon" action name.
            Dictionary<string, object> parameters =
                GetParametersTemplate(ChefSpecialDishStampCardPopupViewedFromComingSoonAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_SPECIAL_DISH_STAMP_CARD_GO_FROM_COMING_SOON_CLICKED(chefId));
        }

        public void SendChefSpecialDishStampCardPopupAllCookedPopup(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(ChefSpecialDishStampCardPopupAllCookedPopupViewedAction, chefId);
            // The all cooked popup and the next milestone popup are views, though they are sent
            // through the same path as clicks.
            SendUiAction(parameters, GeneratedEvents.CHEF_SPECIAL_DISH_STAMP_CARD_ALL_COOKED_POPUP(chefId));
        }

        public void SendChefSpecialDishStampCardPopupSeeIngredientsClicked(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(ChefSpecialDishStampCardPopupSeeIngredientsClickedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_SPECIAL_DISH_STAMP_CARD_SEE_INGREDIENTS_CLICKED(chefId));
        }

        /// <summary>
        /// The action constant named "Clicked" holds "chest_collected_action", and it is sent as a
        /// tutorial UI click.
        /// </summary>
        public void SendTutorialCollectStarterPackClicked(int chefId)
        {
            SendTutorialUiClick(TutorialCollectStarterPackClickedAction, chefId);
        }

        public void SendTutorialMakeFirstDishStepDishClicked(int chefId)
        {
            // The "navigated_to_kitchen" action is used for this click and also for the tooltip
            // impression. The two are separated only by the stream event type.
            SendTutorialUiClick(TutorialMakeDishTooltipShowedAction, chefId);
        }

        public void SendTutorialMakeDishClicked(int chefId)
        {
            // This step is reported with the first dish made text, while the dish click during the
            // make first dish step uses the navigated to kitchen text.
            SendTutorialUiClick(TutorialFirstDishMadeAction, chefId);
        }

        public void SendTutorialGardenIngredientGoPlantClicked(int chefId)
        {
            // Go plant and later are the two answers to the garden ingredient step of the
            // tutorial.
            SendTutorialUiClick(TutorialGardenIngredientGoPlantClickedAction, chefId);
        }

        public void SendTutorialGardenIngredientLaterClicked(int chefId)
        {
            SendTutorialUiClick(TutorialGardenIngredientLaterClickedAction, chefId);
        }

        public void SendTutorialMissingIngredientsRequestPopupClicked(int chefId)
        {
            // This is the got it click on the missing ingredients request popup. The kitchen
            // impression for the same step is a separate method.
            SendTutorialUiClick(TutorialMissingIngredientsRequestPopupAction, chefId);
        }

        public void SendTutorialIngredientsCollectClicked(int chefId)
        {
            // The collect ingredients click and the collect first dish click are separate tutorial
            // steps with separate action texts.
            SendTutorialUiClick(TutorialIngredientsCollectAction, chefId);
        }

        public void SendTutorialFirstDishCollectClicked(int chefId)
        {
            SendTutorialUiClick(TutorialFirstDishCollectAction, chefId);
        }

        #endregion

        #region UI Impressions Methods

        public void SendTutorialStartedImpression(int chefId)
        {
            // Tutorial impressions all go through SendTutorialImpression, so the action text is
            // the only thing that tells them apart in the stream.
            SendTutorialImpression(TutorialStartedAction, chefId);
        }

        /// <summary>
        /// This is not a tutorial impression. It is sent through the general UI action path with
        /// its own stream event.
        /// </summary>
        public void SendSkipChestAppearedImpression(int chefId)
        {
            Dictionary<string, object> parameters = GetParametersTemplate(CollectIngredientsFromChestPopupSkipButtonAppearedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_CHEST_SKIP_APPEARED(chefId));
        }

        public void SendTutorialMakeDishTooltipShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialMakeDishTooltipShowedAction, chefId);
        }

        public void SendTutorialHowToPlayImpression(int chefId)
        {
            SendTutorialImpression(TutorialHowToPlayAction, chefId);
        }

        public void SendTutorialHowToIngredientsImpression(int chefId)
        {
            SendTutorialImpression(TutorialHowToIngredientsAction, chefId);
        }

        public void SendTutorialMissingIngredientsRequestKitchenImpression(int chefId)
        {
            SendTutorialImpression(TutorialMissingIngredientsRequestKitchenAction, chefId);
        }

        public void SendChefSpecialDishStampCardPopupGiftViewedImpression(int chefId)
        {
            // This stamp card gift view goes through SendUiAction with its own impression stream
            // event, not through the tutorial impression path.
            Dictionary<string, object> parameters =
                GetParametersTemplate(ChefSpecialDishStampCardPopupGiftViewedAction, chefId);
            SendUiAction(parameters,
                GeneratedEvents.CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_GIFT_VIEWED_IMPRESSION(chefId));
        }

        /// <summary>
        /// This click goes through the impression path, so it is sent as a tutorial impression
        /// rather than a UI click.
        /// </summary>
        public void SendTutorialOldUserFinishPopupAnyButtonClicked(int chefId)
        {
            SendTutorialImpression(TutorialOldFinishAnyButtonClickedAction, chefId);
        }

        public void SendTutorialMenuExplanationShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialMenuExplanationAction, chefId);
        }

        public void SendTutorialCollectStarterPackShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialCollectStarterPackAction, chefId);
        }

        public void SendTutorialMakeFirstDishShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialMakeFirstDishAction, chefId);
        }

        public void SendTutorialCompletedPopupShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialCompletedPopupShowedAction, chefId);
        }

        public void SendTutorialFeatureAreaExplanationShowedImpression(int chefId)
        {
            // The feature area explanation has a companion impression for each area: garden,
            // leaderboard, missions and special dishes. Each is its own method.
            SendTutorialImpression(TutorialFeatureAreaExplanationShowedAction, chefId);
        }

        public void SendTutorialFeatureAreaGardenShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialFeatureAreaGardenShowedAction, chefId);
        }

        public void SendTutorialFeatureAreaLeaderBoardShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialFeatureAreaLeaderBoardShowedAction, chefId);
        }

        public void SendTutorialFeatureAreaMissionsShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialFeatureAreaMissionsShowedAction, chefId);
        }

        public void SendTutorialFeatureAreaSpecialDishesShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialFeatureAreaSpecialDishesShowedAction, chefId);
        }

        public void SendTutorialGardenButtonShowedImpression(int chefId)
        {
            // The garden tutorial impressions cover the button, ingredient introduction, watering,
            // seed menu, seed, plant spot, select spot and water steps. Each has its own method
            // and action text.
            SendTutorialImpression(TutorialGardenButtonShowedAction, chefId);
        }

        public void SendTutorialGardenIngredientIntroductionShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialGardenIngredientIntroductionShowedAction, chefId);
        }

        public void SendTutorialGardenKeepWateringShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialGardenKeepWateringShowedAction, chefId);
        }

        public void SendTutorialGardenSeedMenuShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialGardenSeedMenuShowedAction, chefId);
        }

        public void SendTutorialGardenSeedShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialGardenSeedShowedAction, chefId);
        }

        public void SendTutorialPlantGardenSpotShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialPlantGardenSpotShowedAction, chefId);
        }

        public void SendTutorialSelectGardenSpotShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialSelectGardenSpotShowedAction, chefId);
        }

        public void SendTutorialTierButtonShowedImpression(int chefId)
        {
            // The tier button impression is a tutorial impression, while the tier button click
            // goes through SendTiersButtonClicked with an indicator.
            SendTutorialImpression(TutorialTierButtonShowedAction, chefId);
        }

        public void SendTutorialWaterGardenShowedImpression(int chefId)
        {
            SendTutorialImpression(TutorialWaterGardenShowedAction, chefId);
        }

        public void SendGardenShowedWithAtLeastOneReadyToCollectIngredientImpression(int chefId)
        {
            // This method does no check of its own on the garden's state. It reports whenever it
            // is called.
            Dictionary<string, object> parameters =
                GetParametersTemplate(GardenWithAtLeastOneReadyToCollectIngredientOpenedAction, chefId);
            SendUiAction(parameters,
                GeneratedEvents.CHEF_GARDEN_OPEN_WITH_READY_INGREDIENT_IMPRESSION(chefId));
        }

        public void SendGardenUnavailablePopupImpression(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(GardenIsUnavailablePopupShowedAction, chefId);
            SendUiAction(parameters,
                GeneratedEvents.CHEF_GARDEN_UNAVAILABLE_POPUP_SHOWED_IMPRESSION(chefId));
        }

        public void SendGardenSeedPanelOpenedImpression(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(GardenSeedsPanelOpenedAction, chefId);
            // The seed panel opened impression pairs with the seed panel click reports above.
            SendUiAction(parameters,
                GeneratedEvents.CHEF_GARDEN_SEEDPANEL_OPENED_IMPRESSION(chefId));
        }

        public void SendGardenSeedRemovePopupShowedImpression(int chefId)
        {
            Dictionary<string, object> parameters =
                GetParametersTemplate(GardenSeedRemovePopupShowedAction, chefId);
            SendUiAction(parameters,
                GeneratedEvents.CHEF_GARDEN_SEED_REMOVE_POPUP_SHOWED_IMPRESSION(chefId));
        }

        public void SendGardenNewSpotPopupShowedImpression(int chefId)
        {
            // Pairs with SendGardenNewSpotPopupGoPlantClicked, so popup views and go plant clicks
            // can be compared.
            Dictionary<string, object> parameters =
                GetParametersTemplate(GardenNewSpotPopupShowedAction, chefId);
            SendUiAction(parameters,
                GeneratedEvents.CHEF_GARDEN_NEW_SPOT_POPUP_SHOWED_IMPRESSION(chefId));
        }

        public void SendIngredientRequestPopupImpression(int chefId)
        {
            // The request popup view pairs with the request button and filter reports above.
            Dictionary<string, object> parameters = GetParametersTemplate(IngredientRequestPopupViewedAction, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_INGREDIENT_REQUEST_POPUP_IMPRESSION(chefId));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Tutorial clicks share one stream event type and are told apart only by the action string
        /// passed in.
        /// </summary>
        private void SendTutorialUiClick(string action, int chefId)
        {
            // The action text is passed twice, into the dictionary and into the stream event, so
            // both sinks carry the same step label.
            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_TUTORIAL_STEPS_UI_CLICKED(action, chefId));
        }

        /// <summary>
        /// Every event starts from these two keys. Callers may add more keys, such as
        /// IndicatorParameter, before sending. A fresh dictionary is built per call, so one event's
        /// extra keys never appear in another event.
        /// </summary>
        protected Dictionary<string, object> GetParametersTemplate(string action, int chefId)
        {
            // ChefIdParameter must differ from "action". Index initializers assign in order, so an
            // equal key would replace the action value with the boxed chef id.
            return new Dictionary<string, object>
            {
                [ActionParameter] = action,
                [ChefIdParameter] = chefId,
            };
        }

        /// <summary>
        /// Every UI action goes to two sinks in this order. First it is sent synchronously as a
        /// custom event named by UiClickEventName, then it is posted to the event stream without
        /// awaiting. If the first call throws, the stream event is not sent. The stream send is not
        /// observed here, so a stream failure never reaches the caller.
        /// </summary>
        protected void SendUiAction(Dictionary<string, object> parameters, Event eventStreamEvent)
        {
            // UiClickEventName is read on every call, so the subclass's property getter runs once
            // per event.
            _gameInstrumentationFacade.SendCustomEvent(UiClickEventName, parameters);
            _eventStream.SendAsync(eventStreamEvent);
        }

        /// <summary>
        /// Impressions reuse the click parameter layout. They differ from clicks only in the stream
        /// event factory used.
        /// </summary>
        private void SendTutorialImpression(string action, int chefId)
        {
            // The two sinks are called in the same order as for clicks: the custom event first,
            // then the tutorial impression stream event.
            Dictionary<string, object> parameters = GetParametersTemplate(action, chefId);
            SendUiAction(parameters, GeneratedEvents.CHEF_TUTORIAL_STEPS_IMPRESSION(action, chefId));
        }

        /// <summary>
        /// Unlike TryResolvePage, an unlisted source throws ArgumentOutOfRangeException instead of
        /// being skipped. Adding a ChefOpenSource member therefore needs a case here, or opening
        /// from that source fails.
        /// </summary>
        protected string ResolveSource(ChefOpenSource source)
        {
            // Example: ChefOpenSource.Inventory returns the subclass's OpenSourceInventory string.
            switch (source)
            {
                case ChefOpenSource.FeaturedDock:
                    return OpenSourceFeatureDock;
                case ChefOpenSource.Deeplink:
                    return OpenSourceDeepLink;
                case ChefOpenSource.Inventory:
                    return OpenSourceInventory;
                case ChefOpenSource.RoomTip:
                    return OpenSourceRoomTip;
                default:
                    // With a null message, the exception falls back to its default text, carrying
                    // the parameter name and the unlisted value.
                    throw new ArgumentOutOfRangeException(nameof(source), source, null);
            }
        }

        /// <summary>
        /// Main and Kitchen both report as "main", so the two pages cannot be told apart in the
        /// reported page string. Pages not listed here give false and a null string, and the caller
        /// decides whether to skip them.
        /// </summary>
        protected static bool TryResolvePage(ChefPage page, out string pageString)
        {
            // Example: ChefPage.Kitchen returns true with "main", and ChefPage.Pantry returns true
            // with "inventory".
            switch (page)
            {
                case ChefPage.Main:
                case ChefPage.Kitchen:
                    pageString = PageMain;
                    break;
                case ChefPage.Pantry:
                    pageString = PagePantry;
                    break;
                case ChefPage.GoldenPantry:
                    pageString = PageGoldenPantry;
                    break;
                case ChefPage.Rules:
                    pageString = PageRules;
                    break;
                case ChefPage.Leaderboard:
                    pageString = PageLeaderboard;
                    break;
                case ChefPage.TiersMap:
                    pageString = PageTiersMap;
                    break;
                default:
                    // This is null rather than empty, so a caller that ignores the false result
                    // and uses the string gets a null value.
                    pageString = null;
                    return false;
            }

            // Reached only from cases that assigned a page string, because the default case has
            // already returned false.
            return true;
        }

        #endregion
    }
}
