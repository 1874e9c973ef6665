/*
 * Describes one market offer tile. It is filled from a MarketOfferModel by Setup and later changed
 * by lock, limit-counter and discount calls. It raises OfferClicked with an int, and it exposes
 * its tile size, layout node, rewards dropdown, price, not-enough-balance tooltip and pre-purchase
 * tooltip target.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Models.Behaviors;
using BB.Features.Market.Common.Resources.Views.Components;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.Market.Common.Resources.Views
{
    internal interface IMarketOfferView : IContentView
    {
        event Action<int> OfferClicked;

        int TileSize { get; }
        LinearLayoutGroupNode LayoutItem { get; }
        IMarketOffersDropdownComponent RewardsDropdown { get; }
        IRewardsComponent PriceComponent { get; }
        ITooltipComponent NotEnoughBalanceTooltip { get; }
        ContainerNode PrePurchaseTooltipTarget { get; }
        
        void Setup(MarketOfferModel offer);
        
        /// <summary>
        /// wasLockedByType is a nullable MarketBehaviorType, so a caller may pass null for it. The
        /// lock change is awaited and can be cancelled.
        /// </summary>
        Task TurnLockAsync(MarketOfferModel offer, MarketBehaviorType? wasLockedByType, CancellationToken token);
        void UpdateLimitCounter(MarketOfferModel offer);
        /// <summary>
        /// Prices are long values: applying a discount takes the new and the old price, while
        /// removing one takes a single price.
        /// </summary>
        void ApplyDiscountPromotion(long newPrice, long oldPrice);
        void RemoveDiscountPromotion(long price);
    }
}
