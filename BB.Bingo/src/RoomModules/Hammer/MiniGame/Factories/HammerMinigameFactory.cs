/*
 * Builds the hammer round mini-game, but only when the hammer module reports itself active and has
 * a mini-game model. It loads the mini-game view asynchronously from a path resolved at call time.
 * It then pairs that view with a timer bound to the same view and passes model, view, timer and
 * the caller's controller to an injected creation delegate. An inactive module, a missing model or
 * a cancelled load all return a result built without a value, so callers must treat that as "no
 * mini-game this round".
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Hammer.Common;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Factories
{
    internal class HammerMinigameFactory : IRoundMiniGameFactory
    {
        private readonly ICreateOptionalResourceCommand _createOptionalResourceCommand;
        private readonly IHammerInfoProvider _hammerModuleInfoProvider;
        private readonly IHammerPathResolver _hammerModPathResolver;
        private readonly Func<HammerMinigameModel, IHammerMiniGameView, IMiniGameTimer, ControllerBase, HammerMiniGame> _createMiniGameFunc;

        public HammerMinigameFactory(
            ICreateOptionalResourceCommand createOptionalResourceCommand,
            IHammerInfoProvider hammerModuleInfoProvider,
            IHammerPathResolver hammerModPathResolver,
            Func<HammerMinigameModel, IHammerMiniGameView, IMiniGameTimer, ControllerBase, HammerMiniGame> createMiniGameFunc)
        {
            _createOptionalResourceCommand = createOptionalResourceCommand;
            _hammerModuleInfoProvider = hammerModuleInfoProvider;
            _hammerModPathResolver = hammerModPathResolver;
            _createMiniGameFunc = createMiniGameFunc;
        }

        /// <summary>
        /// Re-resolved on every access, so the path reflects the resolver's state at the moment of
        /// loading rather than at construction.
        /// </summary>
        private string MiniGameViewPath => _hammerModPathResolver.ResolveMiniGamePath();

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            // Both checks are needed because the model is read again below and handed to the
            // delegate.
            if (!_hammerModuleInfoProvider.IsActive || _hammerModuleInfoProvider.MinigameModel == null) return new OperationResult<IBingoMiniGame>();

            var hammerMinigameViewLoadResult = await _createOptionalResourceCommand
                .ExecuteAsync<IHammerMiniGameView>(MiniGameViewPath, DownloadSettings.Default, token);

            // Cancellation is the only load outcome that ends creation here.
            if (hammerMinigameViewLoadResult.IsCancelled) return new OperationResult<IBingoMiniGame>();
            var miniGameView = hammerMinigameViewLoadResult.Result;

            // The timer drives the same view instance the game receives, so both act on one loaded
            // resource.
            var miniGameTimer = new MiniGameTimerWithView(miniGameView);

            return new OperationResult<IBingoMiniGame>(_createMiniGameFunc(
                _hammerModuleInfoProvider.MinigameModel, miniGameView, miniGameTimer, controller));
        }
    }
}
