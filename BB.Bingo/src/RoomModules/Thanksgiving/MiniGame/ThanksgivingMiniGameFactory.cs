/*
 * Builds the Thanksgiving mini game for a round only when both the event and its mini game are
 * active. It creates the mini game view from the main level's finish rewards, then constructs the
 * game through the injected function with the provider's model and config. An empty
 * OperationResult is returned when the feature is inactive or view creation is cancelled, so the
 * caller gets no game for this round.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views;
using BB.Controllers;
using Core;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame
{
    internal class ThanksgivingMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly IThanksgivingInfoProvider _thanksgivingInfoProvider;
        private readonly IThanksgivingViewsFactory _thanksgivingViewsFactory;

        /// <summary>
        /// Injected constructor for the game; it receives model, view, config and controller, while
        /// the game's other dependencies come from the injection container.
        /// </summary>
        private readonly Func<ThanksgivingMiniGameModel, IThanksgivingMiniGameView, ThanksgivingConfig, ControllerBase, ThanksgivingMiniGame> _createMiniGameFunc;

        public ThanksgivingMiniGameFactory(IThanksgivingInfoProvider thanksgivingInfoProvider,
            IThanksgivingViewsFactory thanksgivingViewsFactory,
            Func<ThanksgivingMiniGameModel, IThanksgivingMiniGameView, ThanksgivingConfig, ControllerBase, ThanksgivingMiniGame> createMiniGameFunc)
        {
            _thanksgivingInfoProvider = thanksgivingInfoProvider;
            _thanksgivingViewsFactory = thanksgivingViewsFactory;
            _createMiniGameFunc = createMiniGameFunc;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            if (!_thanksgivingInfoProvider.IsActive || !_thanksgivingInfoProvider.IsMiniGameActive)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            ThanksgivingMiniGameModel miniGameModel = _thanksgivingInfoProvider.MiniGameModel;

            OperationResult<IThanksgivingMiniGameView> miniGameViewOperationResult = await _thanksgivingViewsFactory.CreateMiniGameViewAsync(
                miniGameModel.MainLevelModel.TierModel.FinishRewards, token);

            // Only cancellation is checked here; any other result is passed on with its Result as
            // the view.
            if (miniGameViewOperationResult.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            return new OperationResult<IBingoMiniGame>(_createMiniGameFunc.Invoke(_thanksgivingInfoProvider.MiniGameModel,
                miniGameViewOperationResult.Result, _thanksgivingInfoProvider.Config, controller));
        }
    }
}
