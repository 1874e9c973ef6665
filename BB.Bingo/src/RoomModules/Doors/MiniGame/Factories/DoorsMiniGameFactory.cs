/*
 * Creates the doors mini game for a finished round. If the doors feature is not active or holds no
 * mini game model, no view is requested and an empty result is returned. Otherwise the mini game
 * view is loaded from the resolved path. If the load was cancelled, the result is also empty. If
 * it was not, the injected constructor function builds the game from the model, the view, a timer
 * wrapping that same view, and the caller's controller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Bingo.RoomModules.Doors.Common.Models;
using BB.Bingo.RoomModules.Doors.MiniGame.Views;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Factories
{
    /// <summary>
    /// The room's mini game factory of the doors (as PlainTrailMiniGameFactory is the trail's): a
    /// round whose summary brought a doors mini game creates it on its scene (DoorsPathResolver's
    /// mini game view).
    /// </summary>
    internal class DoorsMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly IDoorsInfoProvider _infoProvider;
        private readonly IDoorsPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        /// <summary>
        /// Builds the DoorsMiniGame object; the factory only gathers its four inputs.
        /// </summary>
        private readonly Func<DoorsMiniGameModel, IDoorsMiniGameView, IMiniGameTimer, ControllerBase, DoorsMiniGame> _createMiniGameFunc;

        public DoorsMiniGameFactory(IDoorsInfoProvider infoProvider, IDoorsPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand,
            Func<DoorsMiniGameModel, IDoorsMiniGameView, IMiniGameTimer, ControllerBase, DoorsMiniGame> createMiniGameFunc)
        {
            _infoProvider = infoProvider;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _createMiniGameFunc = createMiniGameFunc;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            // Either condition yields a result with no game, so a round without a doors mini game
            // creates nothing.
            if (!_infoProvider.IsActive || _infoProvider.MiniGameModel == null)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            // The model is read before the await, so the game is built from the model present when
            // creation began.
            var miniGameModel = _infoProvider.MiniGameModel;
            var viewResult = await _createResourceCommand.ExecuteAsync<IDoorsMiniGameView>(
                _pathResolver.ResolveMiniGameViewPath(), DownloadSettings.Default, token);
            // A cancelled load gives the same empty result as having no game.
            if (viewResult.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            // The loaded view is used twice: once as the game's view and once inside
            // MiniGameTimerWithView.
            return new OperationResult<IBingoMiniGame>(_createMiniGameFunc(miniGameModel, viewResult.Result, new MiniGameTimerWithView(viewResult.Result), controller));
        }
    }
}
