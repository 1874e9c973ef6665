/*
 * Builds the views for a cell modifier, with one async, cancellable method per animation stage:
 * idle, show, hide, pick and fly. Each returns an OperationResult that callers check before using
 * the view.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Mods.ModViews;
using Core;

namespace BB.Bingo.Room.Common.Mods.Factories
{
    internal interface ICellModsViewFactory
    {
        Task<OperationResult<IPlayableContentView>> GetIdleViewAsync(BingoModifiers mod, CancellationToken token);
        Task<OperationResult<IPlayableContentView>> GetHideViewAsync(BingoModifiers mod, CancellationToken token);
        Task<OperationResult<IPlayableContentView>> GetShowViewAsync(BingoModifiers mod, CancellationToken token);
        /// <summary>
        /// Pick and fly return their own view types, while the other three stages share
        /// IPlayableContentView.
        /// </summary>
        Task<OperationResult<IModPickAnimView>> GetPickViewAsync(BingoModifiers mod, CancellationToken token);
        Task<OperationResult<IModFlyAnimView>> GetFlyViewAsync(BingoModifiers mod, CancellationToken token);
    }
}
