/*
 * Drives the whole market. It holds the model, the view and the symbols balance, builds the view,
 * and raises OfferPurchaseRequested and PromotionExpired. It is disposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Resources.Views;

namespace BB.Features.Market.Presenters
{
    internal interface IMarketPresenter : IDisposable
    {
        event Action<int> OfferPurchaseRequested;
        event Action PromotionExpired;
        
        int MarketSymbolsBalance { get; }
        MarketModel Model { get; }
        IMarketView View { get; }
        
        Task<Core.IOperationResult<IMarketView>> CreateViewAsync(CancellationToken token);

        Task UpdateMarketAsync(MarketModel model, CancellationToken token);
        /// <summary>
        /// The balance can be set directly, updated through an awaited task, or returned as an
        /// action lasting durationMs for the caller to run.
        /// </summary>
        Task UpdateMarketBalanceAsync(int marketSymbolsBalance, CancellationToken token);
        Monosyne.Actions.AbstractAction GetUpdateMarketBalanceAction(int marketSymbolsBalance, int durationMs);
        /// <summary>
        /// offerNumber chooses which offer shows the not-enough-balance state.
        /// </summary>
        Task ShowNotEnoughBalanceAsync(int offerNumber, CancellationToken token);
        void ApplyActivePromotions();
        /// <summary>
        /// Promotions are applied from the current model, updated from a promoted market model, or
        /// expired.
        /// </summary>
        void UpdateActivePromotions(MarketModel promotedMarket);
        void SetMarketSymbolsBalance(int marketSymbolsBalance);
        void ExpirePromotions();
    }
}
