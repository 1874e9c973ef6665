/*
 * Creates the horse race mini game for a round when the feature is active and its model asks for
 * one. It first loads the main mini game view asynchronously, then passes the game model, that
 * view, the config and the controller to an injected constructor delegate. An inactive feature, a
 * model that needs no mini game, or a cancelled view load all give an OperationResult built
 * without a game.
 */
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.HorseRace.Common;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Bingo.RoomModules.HorseRace.MiniGame.Views;
using BB.Controllers;
using Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame
{
    internal class HorseRaceMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly IHorseRaceInfoProvider _infoProvider;
        private readonly IHorseRaceViewsFactory _viewsFactory;
        /// <summary>
        /// Delegate that builds the game from model, view, config and controller, so the remaining
        /// constructor dependencies can be supplied by whoever provides it.
        /// </summary>
        private readonly Func<HorseRaceGameModel, IHorseRaceMiniGameView, HorseRaceConfig, ControllerBase, HorseRaceMiniGame> _createMiniGameFunc;

        public HorseRaceMiniGameFactory(
            IHorseRaceInfoProvider infoProvider,
            IHorseRaceViewsFactory viewsFactory,
            Func<
                HorseRaceGameModel,
                IHorseRaceMiniGameView,
                HorseRaceConfig,
                ControllerBase,
                HorseRaceMiniGame
            > createMiniGameFunc)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _createMiniGameFunc = createMiniGameFunc;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            // Both checks come before any view loading, so no view is created when the mini game
            // is not needed.
            if (!_infoProvider.IsActive || !_infoProvider.GameModel.IsMiniGameRequired)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var viewResult = await _viewsFactory.CreateMinigameViewAsync(token);
            if (viewResult.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            // The game model and config come from the info provider at the moment of creation, not
            // at factory construction.
            return new OperationResult<IBingoMiniGame>
            (
                _createMiniGameFunc.Invoke
                (
                    _infoProvider.GameModel,
                    viewResult.Result,
                    _infoProvider.Config,
                    controller
                )
            );
        }
    }
}
