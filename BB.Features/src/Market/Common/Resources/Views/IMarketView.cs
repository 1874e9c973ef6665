/*
 * Describes the whole market screen and also serves as a countdown view that raises
 * DiscountTimerEnd. It holds the config, shelf size and count, balance, timer, instant rewards and
 * frame pulse. Offer views are arranged on it in shelves. Its title can be switched to show a
 * promotion type with a discount percent and later reset.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Market.Common.Models.Promotions;
using BB.Features.Market.Common.Resources.Views.Components;
using BB.Features.Utils;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Market.Common.Resources.Views
{
    internal interface IMarketView : IContentView, ICountdownView
    {
        event Action DiscountTimerEnd;

        MarketConfig Config { get; }
        int ShelfSize { get; }
        int ShelfCount { get; }
        IMarketBalanceComponent BalanceComponent { get; }
        /// <summary>
        /// Each list entry is an array of offer views; ArrangeOffersOnShelves takes input of the
        /// same shape.
        /// </summary>
        IReadOnlyList<IMarketOfferView[]> OfferViews { get; }
        IRewardsComponent InstantRewardsComponent { get; }
        IFramePulse FramePulse { get; }
        ITimerCountdownComponent TimerComponent { get; }

        void SetupConfig(MarketConfig config);
        void ArrangeOffersOnShelves(IReadOnlyList<IMarketOfferView[]> offerViews);
        /// <summary>
        /// Returns the instant purchase as an interval action instead of playing it, leaving the
        /// caller to run it.
        /// </summary>
        AbstractIntervalAction GetInstantPurchaseAction();
        void SetMarketTitle(MarketPromotionType promotionType, long discountPercent);
        void ResetMarketTitle();
    }
}
