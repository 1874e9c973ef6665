/*
 * Model of one market offer: its rewards, prices, behaviors and promotions. ActualPriceAmount
 * shows the discounted price while a promotion is current and the base price otherwise. Lock state
 * comes from the behaviors, and the order of the array sets priority. OfferRewardViews joins the
 * offer's own rewards with those of any hidden offers held by a replaced behavior.
 */
using System;
using System.Linq;
using BB.Features.Market.Common.Models.Behaviors;
using BB.Features.Market.Common.Models.Promotions;
using BB.Features.Models.Rewards;

namespace BB.Features.Market.Common.Models
{
    internal class MarketOfferModel
    {
        public readonly int OfferNumber;
        public readonly int TileSize;
        public readonly RewardModel[] RewardViews;
        public readonly RewardModel[] PriceViews;
        public readonly MarketBehaviorBase[] Behaviors;
        public readonly MarketPromotionModel[] Promotions;
        public readonly MarketPurchasePopupType MarketPurchasePopupType;
        public readonly string Hash;

        public MarketOfferModel(
            int offerNumber,
            int tileSize,
            RewardModel[] rewardViews,
            RewardModel[] priceViews,
            MarketBehaviorBase[] behaviors,
            MarketPromotionModel[] promotions,
            MarketPurchasePopupType marketPurchasePopupType,
            string hash
        )
        {
            OfferNumber = offerNumber;
            TileSize = tileSize;
            RewardViews = rewardViews;
            PriceViews = priceViews;
            Behaviors = behaviors;
            Promotions = promotions;
            MarketPurchasePopupType = marketPurchasePopupType;
            Hash = hash;
        }

        /// <summary>
        /// True when any promotion is a take-or-leave discount or has ExpiresIn after Time.Now. A
        /// null ExpiresIn compares false, so such a promotion counts only if it is take-or-leave.
        /// This is the same test as MarketPromotionModel.IsActive.
        /// </summary>
        public bool ContainsActualPromotions
        {
            get
            {
                return Promotions.Any(
                    p => p.Data.ExpiresIn > Time.Now || p.Type == MarketPromotionType.TakeOrLeavePriceDiscount
                );
            }
        }

        /// <summary>
        /// Amount of the first price view, cast to int, or 0 when there are no price views.
        /// </summary>
        public int PriceAmount
        {
            get { return (int) (PriceViews.FirstOrDefault()?.Amount ?? 0); }
        }

        public int DiscountedPriceAmount
        {
            // Reads the first current promotion, or the first promotion when none is current.
            get
            {
                var promotion = Promotions.FirstOrDefault(p => p.IsActive) ?? Promotions.FirstOrDefault();
                return (int) (promotion?.Data.PriceViews.FirstOrDefault()?.Amount ?? 0);
            }
        }

        /// <summary>
        /// Example: a base price of 100 and a promotion priced 80 that expires later give 80. Once
        /// that promotion expires, and if it is not take-or-leave, the result is 100.
        /// </summary>
        public int ActualPriceAmount
        {
            get { return ContainsActualPromotions ? DiscountedPriceAmount : PriceAmount; }
        }

        /// <summary>
        /// The first element is always the offer's own RewardViews, and each hidden offer of the
        /// first replaced behavior adds one more. Two hidden offers give three arrays; without a
        /// replaced behavior the result has one element.
        /// </summary>
        public RewardModel[][] OfferRewardViews
        {
            get
            {
                var replacedBehavior = GetBehavior<MarketReplacedBehavior>();

                var hiddenRewardViews = replacedBehavior?.HiddenOffers?.Select(x => x.RewardViews)
                                        ?? Enumerable.Empty<RewardModel[]>();

                return new[] {RewardViews}.Concat(hiddenRewardViews).ToArray();
            }
        }

        public bool IsLocked
        {
            get { return Behaviors.Any(x => x.IsLocked); }
        }

        public bool IsUnlocked
        {
            get { return !IsLocked; }
        }

        /// <summary>
        /// Type of the first locked behavior in array order, so earlier behaviors take priority;
        /// null when no behavior is locked.
        /// </summary>
        public MarketBehaviorType? TopPriorityLockBehaviorType
        {
            get { return Behaviors.FirstOrDefault(x => x.IsLocked)?.Type; }
        }

        public T GetBehavior<T>()
            where T : MarketBehaviorBase
        {
            return Behaviors.OfType<T>().FirstOrDefault();
        }

        public MarketBehaviorBase GetBehavior(Func<MarketBehaviorBase, bool> predicate)
        {
            return Behaviors.FirstOrDefault(predicate);
        }

        public bool HasBehavior(MarketBehaviorType type)
        {
            return Behaviors.Any(x => x.Type == type);
        }
    }
}
