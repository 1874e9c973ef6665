/*
 * Drives a single market offer. It holds the offer's model and view, builds the view for a given
 * offer count, and raises PurchaseRequested with an int. It is disposable. Updates, the elite
 * lock, promotions, the not-enough-balance tooltip and the replacing-offers dropdown all go
 * through it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Resources.Views;

namespace BB.Features.Market.Presenters
{
    internal interface IMarketOfferPresenter : IDisposable
    {
        event Action<int> PurchaseRequested;

        MarketOfferModel Model { get; }
        IMarketOfferView View { get; }
        bool NeedShowReplacingOffersDropdown { get; }

        Task<Core.IOperationResult<IMarketOfferView>> InitializeViewAsync(int offersCount, CancellationToken token);
        
        Task UpdateOfferAsync(MarketOfferModel newModel, CancellationToken token);
        Task ShowNotEnoughBalanceTooltipAsync(CancellationToken token);
        Task TurnEliteLockAsync(bool isEliteActive, CancellationToken token);
        /// <summary>
        /// Takes a discounted offer model to apply, while RemovePromotion takes nothing.
        /// </summary>
        void ApplyActualPromotions(MarketOfferModel discountedOffer);
        void RemovePromotion();
        Task ShowReplacingOffersDropdownAsync();
        void LockReplacingOffersDropdown();
    }
}
