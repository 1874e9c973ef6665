/*
 * String ids of the priority sets that IBingoRoomPriorityService takes as setId. Most values come
 * from nameof, so each equals its own member name: RoundBadge is "RoundBadge", and renaming such a
 * member changes its string too. StatsTableView is the one literal and differs from its member
 * name.
 */
namespace BB.Bingo.Room.Common.PriorityService.PrioritySets
{
    internal static class PrioritySets
    {
        /// <summary>
        /// Sets are told apart only by these strings, so two constants with equal values would name
        /// the same set.
        /// </summary>
        public const string RoundBadge = nameof(RoundBadge);
        public const string GoodBingoAnimation = nameof(GoodBingoAnimation);
        public const string BadBingoAnimation = nameof(BadBingoAnimation);
        public const string BadBingoCountdownAnimation = nameof(BadBingoCountdownAnimation);
        public const string LateBingoAnimation = nameof(LateBingoAnimation);
        /// <summary>
        /// The literal keeps this set id at "StatsView" whatever the member is renamed to.
        /// </summary>
        public const string StatsTableView = "StatsView";
        public const string BingoPatterns = nameof(BingoPatterns);
        public const string BuyCardIndicator = nameof(BuyCardIndicator);
        public const string PurchaseBundlesRackRightTop = nameof(PurchaseBundlesRackRightTop);
        public const string PurchaseBundleViewPool = nameof(PurchaseBundleViewPool);
        public const string PreRoundPromoTimerBadge = nameof(PreRoundPromoTimerBadge);
        public const string BingoCardsFactory = nameof(BingoCardsFactory);
        public const string BingoCardViewFactory = nameof(BingoCardViewFactory);
        public const string PreviewCardControllerFactory = nameof(PreviewCardControllerFactory);
        public const string BingoCardsSummaryPriority = nameof(BingoCardsSummaryPriority);
        public const string BingoCardLayoutPriority = nameof(BingoCardLayoutPriority);
        public const string WinDeclare = nameof(WinDeclare);
        public const string RoundOver = nameof(RoundOver);
        public const string ModApplyStrategyFactory = nameof(ModApplyStrategyFactory);
        public const string WaitRackTips = nameof(WaitRackTips);
        public const string BundlesDiscountProvider = nameof(BundlesDiscountProvider);
        public const string ShowNextTierPopup = nameof(ShowNextTierPopup);
        public const string TutorialRackFactoryPriority = nameof(TutorialRackFactoryPriority);

    }
}
