/*
 * Builds the Bee round mini-game for a controller in two steps. It first awaits the view factory
 * with the model and config taken from the info provider, and then passes the finished view, with
 * the same provider data and the controller, to the injected creation delegate. If view creation
 * reports cancellation, no game is built and an empty result comes back instead.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomModules.Bee.Common;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Bingo.RoomModules.Bee.MiniGame.Views;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Controllers;
using Core;

namespace BB.Bingo.RoomModules.Bee.MiniGame
{
    internal class BeeMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly IBeeInfoProvider _infoProvider;
        private readonly IBeeViewsFactory _viewsFactory;
        /// <summary>
        /// The delegate builds the game, so this factory only has to supply the loaded view and the
        /// provider's model, config and controller.
        /// </summary>
        private readonly Func<BeeMiniGameModel, IBeeMiniGameView, BeeConfig, ControllerBase, BeeMiniGame> _createMiniGameFunc;

        public BeeMiniGameFactory(
            IBeeInfoProvider infoProvider,
            IBeeViewsFactory viewsFactory,
            Func<BeeMiniGameModel, IBeeMiniGameView, BeeConfig, ControllerBase, BeeMiniGame> createMiniGameFunc)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _createMiniGameFunc = createMiniGameFunc;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            // The view must be loaded before the game can be built, because the game receives the
            // view itself rather than a promise of one.
            var miniGameView = await _viewsFactory.CreateMiniGameViewAsync(_infoProvider.MiniGameModel, _infoProvider.Config, token);
            // A cancelled view load gives the parameterless result, and the creation delegate is
            // never called in that case.
            return miniGameView.IsCancelled
                ? new OperationResult<IBingoMiniGame>()
                : new OperationResult<IBingoMiniGame>(
                    _createMiniGameFunc.Invoke(_infoProvider.MiniGameModel, miniGameView.Result, _infoProvider.Config, controller));
        }
    }
}
