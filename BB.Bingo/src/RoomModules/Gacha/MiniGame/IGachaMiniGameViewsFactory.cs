/*
 * Creates the gacha mini-game's life animation, promo timer and multiplier views, plus a batch of
 * bar items typed as plain content views. Each call is asynchronous and cancellable and returns an
 * operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Gacha.MiniGame.Views;
using Core;

namespace BB.Bingo.RoomModules.Gacha.MiniGame
{
    internal interface IGachaMiniGameViewsFactory
    {
        Task<OperationResult<ILifeAnimationView>> CreateLifeAnimationViewAsync(CancellationToken cancellationToken);
        Task<OperationResult<IGachaPromoTimerView>> CreatePromoTimerViewAsync(CancellationToken cancellationToken);
        Task<OperationResult<IGachaMultiplierView>> CreateMultiplierViewAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Takes a count and returns an array, inside the IOperationResult interface rather than
        /// the concrete OperationResult.
        /// </summary>
        Task<IOperationResult<IContentView[]>> CreateBarItemViewsAsync(int count, CancellationToken cancellationToken);
    }
}
