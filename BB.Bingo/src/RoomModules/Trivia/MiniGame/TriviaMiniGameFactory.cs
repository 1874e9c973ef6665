/*
 * Builds the round's trivia mini game. It checks the module's two activity flags, loads the mini
 * game view from the resolved path, and passes the module's mini game model, that view and the
 * calling controller to an injected constructor function.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Trivia.Common;
using BB.Bingo.RoomModules.Trivia.Common.Models;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.Trivia.MiniGame
{
    /// <summary>
    /// Creates the trivia mini-game when trivia is active and the server sent its questions; in any
    /// other case, or when the view load is cancelled, it returns an empty result.
    /// </summary>
    internal class TriviaMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly ITriviaModuleInfoProvider _infoProvider;
        private readonly ITriviaPathsResolver _pathsResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        /// <summary>
        /// Turns the model, view and controller into the TriviaMiniGame; this factory only supplies
        /// those three inputs.
        /// </summary>
        private readonly Func<TriviaMiniGameModel, ITriviaMiniGameView, ControllerBase, TriviaMiniGame> _createMiniGameFunc;

        public TriviaMiniGameFactory(
            ITriviaModuleInfoProvider infoProvider,
            ITriviaPathsResolver pathsResolver,
            ICreateResourceCommand createResourceCommand,
            Func<TriviaMiniGameModel, ITriviaMiniGameView, ControllerBase, TriviaMiniGame> createMiniGameFunc)
        {
            _infoProvider = infoProvider;
            _pathsResolver = pathsResolver;
            _createResourceCommand = createResourceCommand;
            _createMiniGameFunc = createMiniGameFunc;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            // Both flags must be set; otherwise no load is started and the result is empty.
            if (!_infoProvider.IsActive || !_infoProvider.IsMiniGameActive)
                return new OperationResult<IBingoMiniGame>();

            var viewResult = await _createResourceCommand.ExecuteAsync<ITriviaMiniGameView>(
                _pathsResolver.ResolveMiniGamePath(), DownloadSettings.Default, token);

            // The token is checked as well as the result, so a load that completed after
            // cancellation still yields an empty result.
            if (viewResult.IsCancelled || token.IsCancellationRequested)
                return new OperationResult<IBingoMiniGame>();

            // MiniGameModel is read here, after the await, not when the method is called.
            return new OperationResult<IBingoMiniGame>(_createMiniGameFunc(_infoProvider.MiniGameModel, viewResult.Result, controller));
        }
    }
}
