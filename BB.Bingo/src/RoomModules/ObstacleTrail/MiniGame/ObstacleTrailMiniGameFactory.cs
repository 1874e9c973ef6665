/*
 * Builds the obstacle trail round mini-game. When the info provider reports it active, the factory
 * creates the mini-game view and passes the model, view, config and owning controller to the
 * injected creation delegate.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views;
using BB.Controllers;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame
{
    internal class ObstacleTrailMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly IObstacleTrailInfoProvider _infoProvider;
        private readonly IObstacleTrailViewsFactory _viewsFactory;
        /// <summary>
        /// Delegate that builds the mini-game from the model, view, config and owning controller.
        /// </summary>
        private readonly Func<ObstacleTrailMiniGameModel, IObstacleTrailMiniGameView, ObstacleTrailConfig, ControllerBase, ObstacleTrailMiniGame> _createMiniGameFunc;

        public ObstacleTrailMiniGameFactory(IObstacleTrailInfoProvider infoProvider,
            IObstacleTrailViewsFactory viewsFactory,
            Func<ObstacleTrailMiniGameModel, IObstacleTrailMiniGameView, ObstacleTrailConfig, ControllerBase, ObstacleTrailMiniGame> createMiniGameFunc)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _createMiniGameFunc = createMiniGameFunc;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            // An inactive mini-game yields an empty result, as does a cancelled view creation or
            // token; a view already created in that case is disposed.
            if (!_infoProvider.IsMiniGameActive)
            {
                return new OperationResult<IBingoMiniGame>();
            }
            
            var viewResult = await _viewsFactory.CreateMiniGameViewAsync(token);
            if (viewResult.IsCancelled || token.IsCancellationRequested)
            {
                viewResult.DisposeIfCompleted();
                return new OperationResult<IBingoMiniGame>();
            }

            var view = viewResult.Result;
            return new OperationResult<IBingoMiniGame>(_createMiniGameFunc(_infoProvider.MiniGameModel, view, _infoProvider.Config, controller));
        }
    }
}
