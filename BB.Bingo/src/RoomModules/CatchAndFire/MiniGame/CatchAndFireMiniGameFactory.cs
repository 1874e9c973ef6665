/*
 * Builds the catch-and-fire mini game for a round, but only while the info provider reports it as
 * active. It first creates the mini game view asynchronously. It then passes the provider's model
 * and config, the new view and the calling controller to the injected creation delegate, which
 * returns the mini game. An empty OperationResult is returned when the game is inactive, when view
 * creation is cancelled, or when the token is cancelled after the view arrives.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views;
using BB.Controllers;
using BB.MonosyneExt;
using Core;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame
{
    internal class CatchAndFireMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly ICatchAndFireInfoProvider _infoProvider;
        private readonly ICatchAndFireViewsFactory _viewsFactory;
        private readonly Func<CatchAndFireMiniGameModel, ICatchAndFireMiniGameView, CatchAndFireConfig, ControllerBase, CatchAndFireMiniGame> _createMiniGameFunc;

        public CatchAndFireMiniGameFactory(
            ICatchAndFireInfoProvider infoProvider,
            ICatchAndFireViewsFactory viewsFactory,
            Func<CatchAndFireMiniGameModel, ICatchAndFireMiniGameView, CatchAndFireConfig, ControllerBase, CatchAndFireMiniGame> createMiniGameFunc)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _createMiniGameFunc = createMiniGameFunc;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            if (!_infoProvider.IsMiniGameActive)
            {
                // An empty result means no mini game is created for this round.
                return new OperationResult<IBingoMiniGame>();
            }

            var result = await _viewsFactory.CreateMiniGameViewAsync(token);
            if (result.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var miniGameView = result.Result;
            if (token.IsCancellationRequested) //We need this check to exit immediately
            {
                // The view was created, but no mini game will own it, so it is disposed here
                // rather than left alive.
                miniGameView.DisposeIfNotNull();
                return new OperationResult<IBingoMiniGame>();
            }

            return new OperationResult<IBingoMiniGame>(_createMiniGameFunc(_infoProvider.MiniGameModel, miniGameView, _infoProvider.Config, controller));
        }
    }
}
