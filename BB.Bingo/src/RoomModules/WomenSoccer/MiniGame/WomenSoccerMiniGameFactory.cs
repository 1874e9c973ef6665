/*
 * Creates the mini-game only when the info provider reports both the module and the mini-game
 * active; otherwise it clears the summary and returns an empty result. It then checks that the
 * config is loaded and loads the scene view asynchronously. Next it stores a summary model with
 * the current kicks and boost state. Finally it hands the model, view, config and controller to
 * the injected creation delegate. CreateAsync is the entry that passes triggeredOnRoomStart as
 * false.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Common;
    using BB.Bingo.Common.Exception;
    using BB.Bingo.Common.MiniGame.Common;
    using Controllers;
    using Core;
    using Common.Models;
    using RoomBasis.RoundMiniGames.Common;
    using Views;

    internal class WomenSoccerMiniGameFactory : IWomenSoccerMiniGameFactory
    {
        private readonly IWomenSoccerInfoProvider _womenSoccerInfoProvider;
        private readonly IWomenSoccerViewsFactory _womenSoccerViewsFactory;
        private readonly Func<bool, WomenSoccerMiniGameModel, IWomenSoccerMiniGameSceneView, WomenSoccerConfig, ControllerBase, WomenSoccerMiniGame> _createMiniGameFunc;

        public WomenSoccerMiniGameFactory(
            IWomenSoccerInfoProvider womenSoccerInfoProvider,
            IWomenSoccerViewsFactory womenSoccerViewsFactory,
            Func<bool, WomenSoccerMiniGameModel, IWomenSoccerMiniGameSceneView, WomenSoccerConfig, ControllerBase, WomenSoccerMiniGame> createMiniGameFunc)
        {
            _womenSoccerInfoProvider = womenSoccerInfoProvider;
            _womenSoccerViewsFactory = womenSoccerViewsFactory;
            _createMiniGameFunc = createMiniGameFunc;
        }

        public Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            return CreateMiniGameAsync(false, controller, token);
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateMiniGameAsync(
            bool triggeredOnRoomStart,
            ControllerBase controller,
            CancellationToken token)
        {
            // If either flag is off, the summary is cleared and an empty result means no game is
            // created.
            if (!_womenSoccerInfoProvider.IsActive || !_womenSoccerInfoProvider.IsMiniGameActive)
            {
                _womenSoccerInfoProvider.SummaryModel = null;
                return new OperationResult<IBingoMiniGame>();
            }

            var config = _womenSoccerInfoProvider.Config;
            // A config still equal to Default counts as not loaded, and this throws rather than
            // starting the game.
            if (config == WomenSoccerConfig.Default)
                throw new BingoGameException(35024, "Config was not loaded!");

            var sceneViewResult = await _womenSoccerViewsFactory.CreateMiniGameSceneViewAsync(token);
            if (sceneViewResult.IsCancelled)
            {
                // A load cancelled by the caller's token quietly gives an empty result; a cancel
                // from any other cause is treated as a failed load.
                if (token.IsCancellationRequested)
                    return new OperationResult<IBingoMiniGame>();

                throw new BingoGameException(35024, "Scene view was not loaded!");
            }

            var model = _womenSoccerInfoProvider.MiniGameModel;
            // The summary is taken from the model before the game is built, so it records the
            // kicks and boost state at start.
            _womenSoccerInfoProvider.SummaryModel = new WomenSoccerSummaryModel(model.KicksLeft, model.IsBoostActive);

            var sceneView = sceneViewResult.Result;

            // The arguments are passed in the delegate's declared order: start flag, model, scene
            // view, config, controller.
            return new OperationResult<IBingoMiniGame>(_createMiniGameFunc.Invoke(triggeredOnRoomStart, model, sceneView, config, controller));
        }
    }
}
