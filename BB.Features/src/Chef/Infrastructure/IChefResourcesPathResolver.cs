/*
 * Resolves string paths for chef feature resources: views, popups, templates, images, tooltips,
 * tips, configs, plus a few bundle ids. Most methods key on a chefId, so results can differ per
 * chef; a few take no id at all. Many add a second key such as an enum type, an item id, a
 * ChefResourceSize or a skin string. Views elsewhere take such paths as plain strings, for example
 * IChefTiersTablePopup.Initialize and IChefIngredientSummaryView.Setup.
 */
using BB.Features.AchievementBadges.Badges;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.CollectIngredients;
using BB.Features.Chef.External.Tips;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Chef.Popup.Main.Headers;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Infrastructure;

public interface IChefResourcesPathResolver
{
    /// <summary>
    /// Menu paths come in plain, kitchen and foodie families, each with a view and a dish view
    /// path; plain and kitchen add featured and secret dish views, while foodie adds a category
    /// rewards area.
    /// </summary>
    string GetMenuViewPath(int chefId);
    string GetMenuCategoryLockedTooltipPath(int chefId);
    string GetMenuDishViewPath(int chefId);
    string GetMenuFeaturedDishViewPath(int chefId);
    string GetMenuSecretDishViewPath(int chefId);
    string GetKitchenMenuViewPath(int chefId);
    string GetKitchenMenuDishViewPath(int chefId);
    string GetKitchenMenuFeaturedDishViewPath(int chefId);
    string GetKitchenMenuSecretDishViewPath(int chefId);
    string GetFoodieMenuViewPath(int chefId);
    string GetFoodieMenuDishViewPath(int chefId);
    string GetFoodieMenuCategoryRewardsAreaPath(int chefId);
    string GetContainerPath(int chefId);
    /// <summary>
    /// The ChefPage value selects which page's content path is returned.
    /// </summary>
    string GetPageContentPath(int chefId, ChefPage page);
    /// <summary>
    /// Template paths are chosen by chef plus a template type, with one enum for ingredients and
    /// one for dishes.
    /// </summary>
    string GetIngredientTemplatePath(int chefId, ChefIngredientTemplateType templateType);
    string GetDishTemplatePath(int chefId, ChefDishTemplateType templateType);
    /// <summary>
    /// Fly and particle view paths also vary by ChefFlyRewardsAnimationOwner, so the same animation
    /// can resolve differently for each owner.
    /// </summary>
    string GetFlyCreditViewPath(int chefId, ChefFlyRewardsAnimationOwner owner);
    string GetFlyTierPointViewPath(int chefId, ChefFlyRewardsAnimationOwner owner);
    string GetCreditAnimationParticlesViewPath(int chefId, ChefFlyRewardsAnimationOwner owner);
    string GetProgressFlyPath(int chefId);

    /// <summary>
    /// Image paths take the item id and a ChefResourceSize; seeds have two, one for the seed and
    /// one for the seed on a spot.
    /// </summary>
    string GetIngredientImagePath(int chefId, int ingredientId, ChefResourceSize chefResourceSize);
    string GetSeedImagePath(int chefId, int seedId, ChefResourceSize chefResourceSize);
    string GetSeedOnSpotImagePath(int chefId, int seedId, ChefResourceSize chefResourceSize);
    string GetDishImagePath(int chefId, int dishId, ChefResourceSize chefResourceSize);
    string GetDishSignaturePath(int chefId, int dishId, ChefResourceSize chefResourceSize);
    /// <summary>
    /// Four chest paths, one per chest variant, each keyed by chefId alone.
    /// </summary>
    string GetChefChestQuestPath(int chefId);
    string GetChefChestRoomModuleDescribedPath(int chefId);
    string GetChefChestBffPath(int chefId);
    string GetChefChestRegularPath(int chefId);
    string GetSummaryIngredientsViewPath(int chefId);
    string GetTutorialPath(int chefId);
    string GetIngredientPopupAskForIngredientTutorialStepViewPath(int chefId);
    string GetFeaturedDockIconPath(int chefId);
    /// <summary>
    /// Takes no chefId, unlike the icon path above it.
    /// </summary>
    string GetFeaturedDockIconWrapperPath();

    /// <summary>
    /// Here the chef id parameter is named modelChefId, and the popup type picks the variant.
    /// </summary>
    string GetCollectIngredientsPopupPath(int modelChefId, ChefCollectIngredientsPopupType ingredientsPopupType);
    /// <summary>
    /// Chest paths combine a ChestType with a free-form skin string, in plain and shuffle forms.
    /// </summary>
    string GetCollectIngredientsChestPath(int chefId, ChestType chestType, string chestSkin);
    string GetIngredientsChestWithShufflePath(int chefId, ChestType chestType, string chestSkin);
    string GetCollectIngredientsFromChestPopupConfigPath(int chefId);
    string GetCategoryCompleteOverlayPath(int chefId);
    string GetRestaurantCompletedPopupPath(int chefId);
    string GetSecretCategoryCompletedPopupPath(int chefId);
    string GetHugeSuccessPopupPath(int chefId);
    string GetStartCookingPopupPath(int chefId);

    string GetChefIngredientInfoPopupPath(int chefId);
    string GetChefIngredientInfoPopupContentItemPath(int chefId);

    /// <summary>
    /// IChefTiersTablePopup.Initialize takes cell, benefit and tier item paths in that order, which
    /// differs from the order declared here.
    /// </summary>
    string GetTiersBenefitsPopupPath(int chefId);
    string GetTiersBenefitsPopupCellItemPath(int chefId);
    string GetTiersBenefitsPopupTierItemPath(int chefId);
    string GetTiersBenefitsPopupBenefitItemPath(int chefId);
    string GetTiersPopupUserAvatarPath(int chefId);
    string GetTiersPopupContentItemPath(int chefId);
    string GetTiersPopupTierItemPath(int chefId);
    string GetTiersPopupBenefitItemPath(int chefId);

    string GetTierLevelUpPopupPath(int chefId);

    string GetPantryShelfTemplatePath(int chefId);
    string GetGoldenPantryShelfTemplatePath(int chefId);

    /// <summary>
    /// Badge view and content paths are keyed by chef; the chat and leaderboard badge paths also
    /// take a ChefAchievementBadgeType.
    /// </summary>
    string GetBffBadgeViewPath(int chefId);
    string GetBffBadgeContentPath(int chefId);
    string GetBadgeChatPath(int chefId, ChefAchievementBadgeType badgeType);
    string GetBadgeLeaderboardPath(int chefId, ChefAchievementBadgeType badgeType);
    string GetBadgeProfilePath(int chefId);

    string GetBannersPanelViewPath(int chefId);
    string GetSpecialDishBannerViewPath(int chefId);
    string GetSpecialDishComingSoonViewPath(int chefId);

    string GetRecompletionTooltipPath(int chefId);
    string GetRecompletionTooltipConfigPath(int chefId);
    
    /// <summary>
    /// In ChefTipOwner, Room and InRoom share BuyCardsScreen's value, so passing either gives the
    /// same input as BuyCardsScreen and no implementation can tell the three apart.
    /// </summary>
    string GetTipPath(int chefId, ChefTipOwner owner);
    string GetMissionCoolOffTipPath(int chefId);
    string GetMissionStartedTipPath(int chefId);
    /// <summary>
    /// The mission progression type chooses among the basket chase, wonderful job and one more to
    /// go tip paths.
    /// </summary>
    string GetMissionProgressionTipPath(int chefId, ChefTipMissionProgressionType tipType);
    string GetMissionReadyToCollectTipPath(int chefId);
    string GetMissionNewBasketChaseTipPath(int chefId);
    /// <summary>
    /// The main page tip type picks the tip path.
    /// </summary>
    string GetMainPageTipPath(int chefId, ChefMainPageTipType tipType);
    string GetFoodieMainPageBackgroundPath(int chefId);
    string GetMainPageBackgroundPath(int chefId);
    string GetChefSplashScreenPath(int chefId);
    string GetMainBackgroundPath(int chefId);
    string GetGiftCenterRestrictedIconPath(int chefId);
    string GetGiftCenterTooltipPath(int chefId);
    string GetRestaurantCompletedBadgePath(int chefId);
    string GetSecretCategoryUnlockedOverlayPath(int chefId);
    /// <summary>
    /// The header type picks the header path.
    /// </summary>
    string GetHeaderPath(int chefId, ChefHeaderType headerType);
    string GetRoundCompletedPopupPath(int chefId);
    string GetSecretCategoryUnlockAnimationPath(int chefId);
    string GetTiersPopupConfigPath(int chefId);
    string GetMidTierGiftCreditAnimationParticlesViewPath(int chefId);
    /// <summary>
    /// Takes no chefId.
    /// </summary>
    string GetChefStarterPackPopupPath();
        
    string GetPantryPassesTooltipPath(int chefId);
    string GetPantryPassViewPath(int chefId);
    string GetPantryPassBenefitViewPath(int chefId);
    string GetCollectPantryPassPopupPath(int chefId);
    string GetCollectPantryPassBenefitPopupPath(int chefId);
    string GetGoldenPantryConfirmPicksPopupPath(int chefId);
    string GetGoldenPantryWaitASecondPopupPath(int chefId);
    string GetPantryPassHurryUpPopupPath(int chefId);
    string GetGoldenPantryConfirmPicksPopupShelfPath(int chefId);
    string GetMainPageGoldenPantryButtonTooltipPath(int chefId);
    string GetMainPagePantryPassBenefitTooltipPath(int chefId);
    string GetGoldenPantryTutorialPath(int chefId);
    string GetGoldenPantryRulesPopupPath(int chefId);
    string GetGoldenPantryBasketPath(int chefId);
    string GetMidTierGiftPantryPassFlyAnimationIconViewPath(int chefId);
    string GetMidTierGiftPantryBadgeIconViewPath(int chefId);
    string GetGoldenPantryLazyMenuButtonViewPath(int chefId);
    string GetGoldenPantryPageConfigPath(int chefId);
    /// <summary>
    /// Takes chefSessionId instead of the chefId its neighbours use.
    /// </summary>
    string GetLeaderBoardThresholdViewPath(int chefSessionId);
    string GetLeaderBoardTableItemViewPath(int chefId);
    string GetLeaderBoardLoginViewPath(int chefId);
    string GetLeaderBoardPreviewBannerViewPath(int chefId);
    string GetGardenFeatureAreaViewPath(int chefId);
    string GetMissionBannerViewPath(int chefId);
    /// <summary>
    /// The leaderboard tab path is chosen by ChefLeaderBoardTabType.
    /// </summary>
    string GetLeaderBoardTabViewPath(int chefId, ChefLeaderBoardTabType tabType);
    string GetShuffleRulesPopupPath(int chefId);
    string GetShuffleConfirmationPopupPath(int chefId);
    string GetTiersPopupLeaderBoardUnavailableTooltipPath(int chefId);
    string GetLeaderBoardBannerViewPath(int chefId);
    string GetLeaderBoardRulesPopupPath(int chefId);
    string GetLeaderBoardClassChangePopupPath(int chefId);
    string GetLeaderBoardClassChangeTierIconPath(int chefId);
    string GetLeaderBoardTableComponentConfigPath(int chefId);
    string GetLeaderBoardUnlockedPopupPath(int chefId);

    string GetGardenLockedSpotViewPath(int chefId);
    string GetGardenEmptySpotViewPath(int chefId);
    string GetGardenUnavailablePopupPath(int chefId);
    string GetRemoveSeedConfirmationPopupPath(int chefId);
    /// <summary>
    /// Two overloads: one keyed by chef alone, and one that adds a setId.
    /// </summary>
    string GetGardenPlantedSpotViewPath(int chefId);
    string GetGardenPlantedSpotViewPath(int chefId, int setId);
    string GetGardenReadyToCollectSpotViewPath(int chefId);
    string GetGardenIngredientInfoPopupPath(int chefId);
    string GetGardenIngredientInfoPlantingContentPath(int chefId);
    string GetGardenIngredientInfoRemovingContentPath(int chefId);
    string GetGardenSeedButtonLockedPath(int chefId);
    string GetGardenSeedButtonUnlockedPath(int chefId);
    string GetGardenWateringMultiplierRulesPopupPath(int chefId);
    string GetGardenAutomaticWateringRulesPopupPath(int chefId);
    string GetGardenEliteAutomaticWateringRulesPopupPath(int chefId);
    string GetGardenCloseConfirmationPopupPath(int chefId);
    string GetGardenSeedsUnlockedPopupPath(int chefId);
    string GetGardenBoostersInfoPopupPath(int chefId);
    string GetGardenSecretPopupPath(int chefId);
    /// <summary>
    /// Garden boost view paths take no chefId, and IChefRewardViewFactory builds its two garden
    /// boost views from a size alone.
    /// </summary>
    string GetGardenWateringMultiplierBoostViewPath();
    string GetGardenAutoWateringBoostViewPath();
    string GetGardenRulesPopupPath(int chefId);
    string GetGardenLockedItemTooltipPath(int chefId);

    string GetSpecialDishInfoPopupPath(int chefId);

    string GetMissionRulesPopupPath(int chefId);

    /// <summary>
    /// The help friends paths take no chefId.
    /// </summary>
    string GetHelpFriendsPopupPath();
    string GetHelpFriendsRequestTemplatePath();

    /// <summary>
    /// Special dish logo paths also vary by dish id and SpecialDishLogoOwnerType.
    /// </summary>
    string GetSpecialDishLogoPath(int chefId, int dishId, SpecialDishLogoOwnerType logoOwnerType);
    string GetSpecialDishStampCardPopupPath(int chefId);
    string GetPastSpecialDishViewPath(int chefId);
    string GetActiveSpecialDishViewPath(int chefId);
    string GetFutureSpecialDishViewPath(int chefId);
    string GetCongratulationsSpecialDishViewPath(int chefId);
    string GetTradeOfferPopupPath(int chefId);
    string GetTradeOfferPantryConfirmationPopupPath(int chefId);
    string GetTradeOfferSendIngredientConfirmationPopupPath(int chefId);
    /// <summary>
    /// Milestone view path keyed by chef and milestone id.
    /// </summary>
    string GetSpecialDishMilestoneViewPath(int chefId, int milestoneId);
    string GetPantryPassExpirationPopupPath(int chefId);


    string GetGoldenPantryPantryPassViewPath(int chefId);
    
    /// <summary>
    /// These three return bundle ids rather than paths, for the collect popup and its two
    /// ingredient templates.
    /// </summary>
    string GetCollectIngredientsPopupBundleId(int chefId);
    string GetCollectPopupIngredientTemplateBundleId(int chefId);
    string GetCollectPopupSummaryIngredientTemplateBundleId(int chefId);

    string GetGardenConfigPath(int chefId);
    string GetFaceliftLobbyWidgetPath(int chefId);
}
