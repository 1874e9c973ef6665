/*
 * Holds the mutable state of one chef feature session: the current category and dish, the selected
 * tabs, the impressed dish ids, and snapshots such as tier, restaurant, config, garden, mission
 * and trade offer that other code sets through properties. Several flags control animations, and
 * ShouldPlayExtraDishRewardAnimation combines one of them with tier data. GetHappenedEvents reads
 * Restaurant, UserTier and LeaderBoardConfig to yield impression events, so Restaurant and
 * UserTier must be set before it is enumerated.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.SpecialDishStampCard.Models;

namespace BB.Features.Chef.Domain.Sessions
{
    internal class ChefSession
    {
        public readonly int Id;
        /// <summary>
        /// A set, so adding the same dish id twice keeps one entry.
        /// </summary>
        public readonly HashSet<int> ImpressedDishes;
        public ChefLeaderBoardTabType CurrentLeaderBoardTab;
        public BannersPanelTabType CurrentFeatureAreaTabType;
        public CategoryModel CurrentCategory;
        public DishModel CurrentDish;
        public ChefDishOpenSource DishSource;
        public bool IsCookingFlowInProgress;
        public FunctionalityType Functionality;
        public int PreviousUserTierId;

        public ChefSession(int id, FunctionalityType functionality)
        {
            this.Id = id;
            this.Functionality = functionality;
            ImpressedDishes = new HashSet<int>();
        }

        public ChefUserTierModel UserTier { get; set; }

        public RestaurantModel Restaurant { get; set; }

        public ChefConfigModel Config { get; set; }

        public ChefLeaderBoardConfig LeaderBoardConfig { get; set; }

        public ChefGardenStatusModel GardenStatus { get; set; }

        public ChefMissionModel Mission { get; set; }

        public ChefTradeOfferModel TradeOffer { get; set; }

        public bool MissionAlmostCompletedTooltipIsShown { get; set; }

        public ChefGardenWatering GardenWatering { get; set; }

        public ChefSpecialDishStampCardModel SpecialDishStampCard { get; set; }

        public bool ShouldPlayPromoAnimation { get; set; }

        /// <summary>
        /// The getter is private; only ShouldPlayExtraDishRewardAnimation reads this flag.
        /// </summary>
        public bool ExtraDishRewardAnimationRequested { private get; set; }

        public bool ShouldUsePantryPass { get; set; }

        public bool ShouldPlayClassUnlockAnimations { get; set; }

        /// <summary>
        /// Requires the request flag, a positive extra dish percent on the tier, and no pantry pass
        /// in use. UserTier is read only when the request flag is set.
        /// </summary>
        public bool ShouldPlayExtraDishRewardAnimation =>
	        ExtraDishRewardAnimationRequested && UserTier.ExtraDishReward.Percent > 0 && !ShouldUsePantryPass;

        public bool ShouldShowLeaderBoardFeatureAreaTab { get; set; }

        public bool TutorialFinishedInCurrentSession { get; set; }

        /// <summary>
        /// A lazy iterator: nothing runs until it is enumerated, and each enumeration rereads the
        /// current state. A null LeaderBoardConfig simply skips its event.
        /// </summary>
        public IEnumerable<ChefImpressionEventType> GetHappenedEvents()
        {
            if (Restaurant.HasNewIngredients())
            {
                yield return ChefImpressionEventType.RestaurantNewIndicationsViewed;
            }
            
            if (UserTier.GiftingLimitations.TooltipShowed)
            {
                yield return ChefImpressionEventType.GiftingLimitationsTooltipViewed;
            }
            
            if (LeaderBoardConfig != null && LeaderBoardConfig.ChefClassLevelUpAnimationShowed)
            {
                yield return ChefImpressionEventType.ChefClassLevelUpAnimationShown;
            }
        }
    }
}
