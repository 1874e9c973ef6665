/*
 * Builds the trail mini game for a round, but only when both the trail feature and its mini game
 * are active. It creates the scene view asynchronously, then hands the model, scene view, config
 * and controller to an injected construction function. An empty OperationResult stands for "no
 * mini game", both when the feature is inactive and when scene view creation is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Bingo.RoomModules.PlainTrail.Common.Models;
using BB.Bingo.RoomModules.PlainTrail.MiniGame.Views;
using BB.Controllers;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame
{
    internal class PlainTrailMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly IPlainTrailInfoProvider _plainTrailInfoProvider;
        private readonly IPlainTrailViewsFactory _plainTrailViewsFactory;

        /// <summary>
        /// Injected construction function, so the mini game's other dependencies are resolved
        /// outside this factory.
        /// </summary>
        private readonly Func<PlainTrailMiniGameModel, IPlainTrailMiniGameSceneView, PlainTrailConfig, ControllerBase, PlainTrailMiniGame> _createMiniGameFunc;

        public PlainTrailMiniGameFactory(IPlainTrailInfoProvider plainTrailInfoProvider, 
            IPlainTrailViewsFactory plainTrailViewsFactory,
            Func<PlainTrailMiniGameModel, IPlainTrailMiniGameSceneView, PlainTrailConfig, ControllerBase, PlainTrailMiniGame> createMiniGameFunc)
        {
            _plainTrailInfoProvider = plainTrailInfoProvider;
            _plainTrailViewsFactory = plainTrailViewsFactory;
            _createMiniGameFunc = createMiniGameFunc;
        }
        
        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            if (!_plainTrailInfoProvider.IsActive || !_plainTrailInfoProvider.IsMiniGameActive)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var miniGameModel = _plainTrailInfoProvider.MiniGameModel;
            var sceneViewResult = await _plainTrailViewsFactory.CreateMiniGameSceneViewAsync(token);
            
            // Only cancellation is checked here; any other result passes its Result straight on.
            if (sceneViewResult.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var miniGame = _createMiniGameFunc(miniGameModel, sceneViewResult.Result, _plainTrailInfoProvider.Config, controller);
            return new OperationResult<IBingoMiniGame>(miniGame);
        }
    }
}
