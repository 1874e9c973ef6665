/*
 * Declares the contract the cooking feature uses to report player actions and screen views to
 * analytics, with no state and no required call order. Every method takes the chef id first, and
 * most take nothing else, so in most cases the method name alone identifies the event. The few
 * that carry more pass a page, indicator, category or dish id with cook state and promo flag, a
 * tab type, a filter, a confirmation flag or an ingredients range. Since every method returns
 * void, a caller cannot learn from the call whether the event was delivered.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.GiftCenter.Views;

namespace BB.Features.Chef.Infrastructure.Analytics
{
	/// <summary>
	/// Click and some impression events for the cooking UI; each call reports one user action and
	/// returns nothing.
	/// </summary>
	public interface IChefUiClicksAnalytics
	{
		/// <summary>
		/// The open source and indicator are sent together, so one event records both where the UI
		/// was opened from and which indicator was showing.
		/// </summary>
		void SendOpened(int chefId, ChefOpenSource source, ChefIndicator indicator);

		/// <summary>
		/// SendPageOpened, SendBackClicked, SendLeaderBoardOpenedFromPage and
		/// SendPantryOpenedFromPage take the same ChefPage type as this method, so page values in
		/// those events can be compared directly.
		/// </summary>
		void SendClosed(int chefId, ChefPage page);

		void SendPageOpened(int chefId, ChefPage page);

		/// <summary>
		/// The promo flag and cook state let a click on a promoted category be told apart from a
		/// normal one.
		/// </summary>
		void SendCategoryClicked(int chefId, int category, CookStateType cookState, bool promo);

		/// <summary>
		/// The set is an int id, the same kind of value SendSetVideoButtonClicked takes.
		/// </summary>
		void SendCategorySetClicked(int chefId, int set);

		void SendSetVideoButtonClicked(int chefId, int set);

		/// <summary>
		/// Only the chef id is sent here, so this event does not say which dish the disabled button
		/// belonged to.
		/// </summary>
		void SendDisabledMakeClicked(int chefId);

		/// <summary>
		/// Dish info clicks have the same shape as category and kitchen menu dish clicks: an int
		/// id, a cook state and a promo flag.
		/// </summary>
		void SendDishInfoClicked(int chefId, int dish, CookStateType cookState, bool promo);

		/// <summary>
		/// Tutorial clicks carry only the chef id, so each tutorial step needs its own method.
		/// </summary>
		void SendTutorialCollectStarterPackClicked(int chefId);

		void SendTutorialMakeDishClicked(int chefId);

		void SendTutorialGardenIngredientGoPlantClicked(int chefId);

		void SendTutorialGardenIngredientLaterClicked(int chefId);

		void SendTutorialMissingIngredientsRequestPopupClicked(int chefId);

		void SendTutorialMakeFirstDishStepDishClicked(int chefId);

		void SendBackClicked(int chefId, ChefPage page);

		void SendStoreButtonClicked(int chefId);

		void SendKitchenMenuDishClicked(int chefId, int dish, CookStateType cookState, bool promo);

		/// <summary>
		/// Each of the three first dish popup buttons has its own method rather than one method
		/// with a button argument.
		/// </summary>
		void SendFirstDishPopupGoToLobbyClicked(int chefId);

		void SendFirstDishPopupOkClicked(int chefId);

		void SendFirstDishPopupCloseClicked(int chefId);

		/// <summary>
		/// The chest count is sent with the skip click, so callers pass how many chests were
		/// skipped at once.
		/// </summary>
		void SendSkipChestClicked(int chefId, int chestsCount);

		/// <summary>
		/// The tiers button sends a ChefIndicator of the same type SendOpened takes.
		/// </summary>
		void SendTiersButtonClicked(int chefId, ChefIndicator indicator);

		void SendCloseTiersMapPopupButtonClicked(int chefId);

		void SendTiersBenefitsTableButtonClicked(int chefId);

		/// <summary>
		/// The tier is sent as a plain int id.
		/// </summary>
		void SendTierBenefitClicked(int chefId, int tierId);

		void SendHourlyChestFromMainCollected(int chefId);

		/// <summary>
		/// The tutorial step is sent as a plain int id, so step numbering must match between
		/// callers and reporting.
		/// </summary>
		void SendGoldenPantryTutorialStepClicked(int chefId, int stepId);

		/// <summary>
		/// Each pantry pass button, including the last question variants, is its own method with
		/// only the chef id.
		/// </summary>
		void SendChefPantryPassPickNowButtonClicked(int chefId);

		void SendChefPantryPassPickLaterButtonClicked(int chefId);

		void SendChefPantryPassPickMoreNowButtonClicked(int chefId);

		void SendChefPantryPassPickMoreLaterButtonClicked(int chefId);

		void SendChefPantryPassChangePicksButtonClicked(int chefId);

		void SendChefPantryPassPickNowLastQuestionButtonClicked(int chefId);

		void SendChefPantryPassPickLaterLastQuestionButtonClicked(int chefId);

		void SendChefPantryPassConfirmationPopupGreatButtonClicked(int chefId);

		/// <summary>
		/// The tab is sent as a ChefLeaderBoardTabType value.
		/// </summary>
		void SendLeaderBoardTabClicked(int chefId, ChefLeaderBoardTabType tabType);

		void SendLeaderBoardInviteFriendsButtonClicked(int chefId);

		void SendLeaderBoardInfoButtonClicked(int chefId);

		void SendLeaderBoardExitButtonClicked(int chefId);

		/// <summary>
		/// A deep link open sends no page, unlike SendLeaderBoardOpenedFromPage.
		/// </summary>
		void SendLeaderBoardOpenedFromDeepLink(int chefId);

		/// <summary>
		/// Records which page the leaderboard was opened from, separate from the deep link event.
		/// </summary>
		void SendLeaderBoardOpenedFromPage(int chefId, ChefPage page);

		void SendLeaderBoardBannerClicked(int chefId);

		void SendChefShuffleRulesClicked(int chefId);

		void SendTutorialIngredientsCollectClicked(int chefId);

		void SendTutorialFirstDishCollectClicked(int chefId);

		void SendGardenButtonFromKitchenClicked(int chefId);

		void SendGardenButtonFromMenuClicked(int chefId);

		void SendGardenInfoClicked(int chefId);

		void SendGardenInfoLetsGrowClicked(int chefId);

		void SendGardenSeedPanelSeedInfoClicked(int chefId);

		void SendGardenPlantingPopupPlantClicked(int chefId);

		void SendGardenSeedPanelSeedPlantClicked(int chefId);

		void SendGardenSeedPanelRemoveClicked(int chefId);

		void SendGardenSeedInfoPopupRemoveClicked(int chefId);

		void SendGardenSeedRemovePopupYesClicked(int chefId);

		void SendGardenNewSpotPopupGoPlantClicked(int chefId);

		/// <summary>
		/// Pantry opens record the source page the same way leaderboard opens do.
		/// </summary>
		void SendPantryOpenedFromPage(int chefId, ChefPage page);

		void SendSpecialDishWithDonationsNameplateClicked(int chefId);

		void SendShuffleDoneShufflingClicked(int chefId);

		/// <summary>
		/// "Any" and "some" events split a player who used no shuffles from one who used only part
		/// of them.
		/// </summary>
		void SendShuffleDidntUseAnyShufflesImSureClicked(int chefId);

		void SendShuffleDidntUseSomeShufflesImSureClicked(int chefId);

		void SendShuffleDidntUseAnyShufflesCloseButtonClicked(int chefId);

		void SendShuffleDidntUseSomeShufflesCloseButtonClicked(int chefId);

		void SendClaimMissionRewardsButtonClicked(int chefId);

		void SendMissionInfoButtonClicked(int chefId);

		/// <summary>
		/// Rules pages and info popups are sent as int ids, while the main page has its own method
		/// with no id.
		/// </summary>
		void SendRulesPageOpened(int chefId, int pageId);

		void SendRulesMainPageOpened(int chefId);

		void SendRulesInfoPopupOpened(int chefId, int infoPopupId);

		/// <summary>
		/// Feature area tabs use BannersPanelTabType, a separate type from the leaderboard tab
		/// type.
		/// </summary>
		void SendFeatureAreaTabClicked(int chefId, BannersPanelTabType tabType);

		void SendBulkPlantSelectAllClicked(int chefId);

		void SendBulkPlantDoneClicked(int chefId);

		void SendChefSendFriendButtonClicked(int chefId);

		void SendChefSendButtonClicked(int chefId);

		void SendFriendCenterBarterMenuSend(int chefId);

		void SendChefRequestButtonClicked(int chefId);

		void SendIngredientRequestHelpButtonClicked(int chefId);

		void SendHelpFriendsButtonClicked(int chefId);

		/// <summary>
		/// Send and request flows report filter changes separately, even though both use the same
		/// filter type.
		/// </summary>
		void SendIngredientSendFriendsFilterChanged(int chefId, GiftCenterFriendsFilter filter);

		/// <summary>
		/// This method reports filter changes in the request flow; the one above reports the send
		/// flow.
		/// </summary>
		void SendIngredientRequestFriendsFilterChanged(int chefId, GiftCenterFriendsFilter filter);

		void SendRequestFromFriendButtonClicked(int chefId);

		void SendRequestViaFacebookButtonClicked(int chefId);

		void SendPantryIngredientClicked(int chefId);

		void SendPantryPageViewed(int chefId);

		/// <summary>
		/// The stamp card group mixes clicks, views and popup transitions, all with only the chef
		/// id.
		/// </summary>
		void SendChefSpecialDishStampCardPopupCloseClicked(int chefId);

		void SendChefSpecialDishStampCardPopupVideoButtonClicked(int chefId);

		void SendChefSpecialDishStampCardPopupTimerExitClicked(int chefId);

		void SendChefSpecialDishStampCardPopupGiftClicked(int chefId);

		void SendChefSpecialDishStampCardPopupViewFromKitchenClicked(int chefId);

		void SendChefSpecialDishStampCardPopupMovingToNextMilestonePopup(int chefId);

		void SendChefSpecialDishStampCardPopupMilestoneRewardShown(int chefId);

		void SendChefSpecialDishStampCardPopupViewedFromFeatureArea(int chefId);

		void SendChefSpecialDishStampCardPopupAllCookedPopup(int chefId);

		void SendChefSpecialDishStampCardPopupSeeIngredientsClicked(int chefId);

		/// <summary>
		/// The tooltip has a shown event and a clicked event, which lets the two be counted against
		/// each other.
		/// </summary>
		void SendTradeOfferTooltipShown(int chefId);

		void SendTradeOfferTooltipClicked(int chefId);

		/// <summary>
		/// The confirmation flag carries whether the player confirmed or backed out of the prompt.
		/// </summary>
		void SendTradeOfferTryingToSendIngredientFromTradeOfferConfirmationClicked(int chefId, bool isConfirmed);

		/// <summary>
		/// This takes the same confirmation flag as the send-ingredient confirmation, here for
		/// closing the popup.
		/// </summary>
		void SendTradeOfferTryingToCloseTraderOfferPopupConfirmationClicked(int chefId, bool isConfirmed);

		void SendTradeOfferChooseGiftClicked(int chefId);

		void SendTradeOfferMaybeLaterClicked(int chefId);

		/// <summary>
		/// The ingredients range is passed through as given; reward popup events should use the
		/// same value so they can be matched up.
		/// </summary>
		void SendTradeOfferChooseRewardPopupGiftClicked(int chefId, int ingredientsRange);

		void SendTradeOfferChooseRewardPopupNoThanksClicked(int chefId, int ingredientsRange);

		/// <summary>
		/// The are-you-sure confirmation sends a flag, not the ingredients range the surrounding
		/// reward popup methods take.
		/// </summary>
		void SendTradeOfferChooseRewardPopupAreYouSurePopupConfirmationClicked(int chefId, bool isConfirmed);

		/// <summary>
		/// The congratulations popup events take the same ingredientsRange argument as the
		/// choose-reward popup events.
		/// </summary>
		void SendTradeOfferCongratulationsPopupShown(int chefId, int ingredientsRange);

		void SendTradeOfferCongratulationsPopupCollectClicked(int chefId, int ingredientsRange);

		/// <summary>
		/// The indication has a shown event and a clicked event, both with only the chef id.
		/// </summary>
		void SendTradeOfferIndicationShown(int chefId);

		void SendTradeOfferIndicationClicked(int chefId);


		/// <summary>
		/// These methods report impressions even though they sit on the clicks interface.
		/// </summary>
		void SendTutorialMakeDishTooltipShowedImpression(int chefId);

		/// <summary>
		/// Each impression below takes only the chef id, so the screen shown is named by the method
		/// alone.
		/// </summary>
		void SendTutorialHowToPlayImpression(int chefId);

		void SendTutorialHowToIngredientsImpression(int chefId);

		void SendTutorialMissingIngredientsRequestKitchenImpression(int chefId);

		void SendTutorialStartedImpression(int chefId);

		void SendSkipChestAppearedImpression(int chefId);

		void SendTutorialMenuExplanationShowedImpression(int chefId);

		void SendTutorialCollectStarterPackShowedImpression(int chefId);

		void SendTutorialMakeFirstDishShowedImpression(int chefId);

		void SendTutorialCompletedPopupShowedImpression(int chefId);

		void SendTutorialFeatureAreaExplanationShowedImpression(int chefId);

		void SendTutorialFeatureAreaGardenShowedImpression(int chefId);

		void SendTutorialFeatureAreaLeaderBoardShowedImpression(int chefId);

		void SendTutorialFeatureAreaMissionsShowedImpression(int chefId);

		void SendTutorialFeatureAreaSpecialDishesShowedImpression(int chefId);

		void SendTutorialGardenButtonShowedImpression(int chefId);

		void SendTutorialGardenIngredientIntroductionShowedImpression(int chefId);

		void SendTutorialGardenKeepWateringShowedImpression(int chefId);

		void SendTutorialGardenSeedMenuShowedImpression(int chefId);

		void SendTutorialGardenSeedShowedImpression(int chefId);

		void SendTutorialPlantGardenSpotShowedImpression(int chefId);

		void SendTutorialSelectGardenSpotShowedImpression(int chefId);

		void SendTutorialTierButtonShowedImpression(int chefId);

		void SendTutorialWaterGardenShowedImpression(int chefId);

		/// <summary>
		/// This impression is for the garden being shown with at least one ingredient ready to
		/// collect, not for every garden view.
		/// </summary>
		void SendGardenShowedWithAtLeastOneReadyToCollectIngredientImpression(int chefId);

		void SendGardenUnavailablePopupImpression(int chefId);

		void SendGardenSeedPanelOpenedImpression(int chefId);

		void SendGardenSeedRemovePopupShowedImpression(int chefId);

		void SendGardenNewSpotPopupShowedImpression(int chefId);

		void SendIngredientRequestPopupImpression(int chefId);

		void SendChefSpecialDishStampCardPopupGiftViewedImpression(int chefId);

		/// <summary>
		/// Unlike the impressions just above it, this reports a click on any button of the old user
		/// finish popup, without saying which button.
		/// </summary>
		void SendTutorialOldUserFinishPopupAnyButtonClicked(int chefId);
	}
}
