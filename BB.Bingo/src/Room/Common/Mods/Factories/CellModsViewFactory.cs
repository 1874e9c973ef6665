/*
 * Turns a bingo modifier into a loaded cell view for one animation stage: idle, show, hide, pick
 * or fly. Each method asks the cell path finder for that stage's path and passes the path to the
 * resource command with default download settings. When the path finder's result is not completed,
 * no load is attempted, and the method returns an empty OperationResult of the requested view
 * type. The five methods differ only in which finder method they call and which view interface
 * they load.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.Room.Common.Mods.PathFinders;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.Room.Common.Mods.Factories
{
    internal class CellModsViewFactory : ICellModsViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IModCellPathFinder _cellPathFinder;

        public CellModsViewFactory(
            ICreateResourceCommand createResourceCommand,
            IModCellPathFinder cellPathFinder)
        {
            _createResourceCommand = createResourceCommand;

            _cellPathFinder = cellPathFinder;
        }

        /// <summary>
        /// For example, with BigCoin and no resolver claiming it, the path finder falls back to its
        /// own table and returns the full path of coins.object, which is then loaded as an
        /// IPlayableContentView. Any failure from loading is passed through unchanged in the
        /// awaited result.
        /// </summary>
        public async Task<OperationResult<IPlayableContentView>> GetIdleViewAsync(BingoModifiers mod, CancellationToken token)
        {
            var result = _cellPathFinder.FindModIdlePath(mod);
            if (result.IsCompleted)
            {
                var viewPath = result.Result;
                return await _createResourceCommand.ExecuteAsync<IPlayableContentView>(viewPath, DownloadSettings.Default, token);
            }

            // The empty result tells the caller that this modifier has no idle view, as opposed to
            // a failed load.
            return new OperationResult<IPlayableContentView>();
        }

        public async Task<OperationResult<IPlayableContentView>> GetHideViewAsync(BingoModifiers mod, CancellationToken token)
        {
            // The hide path finder has no built-in fallback table, so only a matching resolver
            // leads to a load.
            var result = _cellPathFinder.FindModHideAnimPath(mod);
            if (result.IsCompleted)
            {
                var viewPath = result.Result;
                return await _createResourceCommand.ExecuteAsync<IPlayableContentView>(viewPath, DownloadSettings.Default, token);
            }

            return new OperationResult<IPlayableContentView>();
        }

        public async Task<OperationResult<IPlayableContentView>> GetShowViewAsync(BingoModifiers mod, CancellationToken token)
        {
            var result = _cellPathFinder.FindModShowAnimPath(mod);
            if (result.IsCompleted)
            {
                var viewPath = result.Result;
                return await _createResourceCommand.ExecuteAsync<IPlayableContentView>(viewPath, DownloadSettings.Default, token);
            }

            return new OperationResult<IPlayableContentView>();
        }

        /// <summary>
        /// Pick and fly views are loaded as their specific interfaces, IModPickAnimView and
        /// IModFlyAnimView, so the loaded resource must implement that interface.
        /// </summary>
        public async Task<OperationResult<IModPickAnimView>> GetPickViewAsync(BingoModifiers mod, CancellationToken token)
        {
            var result = _cellPathFinder.FindModPickPath(mod);
            if (result.IsCompleted)
            {
                var viewPath = result.Result;
                return await _createResourceCommand.ExecuteAsync<IModPickAnimView>(viewPath, DownloadSettings.Default, token);
            }

            return new OperationResult<IModPickAnimView>();
        }

        public async Task<OperationResult<IModFlyAnimView>> GetFlyViewAsync(BingoModifiers mod, CancellationToken token)
        {
            var result = _cellPathFinder.FindModFlyAnimPath(mod);
            if (result.IsCompleted)
            {
                var viewPath = result.Result;
                return await _createResourceCommand.ExecuteAsync<IModFlyAnimView>(viewPath, DownloadSettings.Default, token);
            }

            return new OperationResult<IModFlyAnimView>();
        }
    }
}
