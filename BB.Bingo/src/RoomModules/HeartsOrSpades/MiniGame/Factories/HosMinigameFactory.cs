/*
 * Creates the round mini game only when the info provider reports that a mini game is both
 * provided and active. It loads the view from the path resolver's path through the resource
 * command, wraps the view in a timer, and hands the model, view, timer and controller to the
 * injected creation delegate. Every early exit returns a result built without a value. When
 * cancellation is requested after the view has loaded, the view is disposed before returning. A
 * ContentException raised while loading is logged and becomes an empty result instead of
 * propagating.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.HeartsOrSpades.Common;
using BB.Bingo.RoomModules.HeartsOrSpades.Common.Models;
using BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using ContentSystem;
using Core;
using Monosyne;
using Monosyne.Dev;

namespace BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Factories
{
    internal class HosMinigameFactory : IRoundMiniGameFactory
    {
        private readonly IHosInfoProvider _hosInfoProvider;
        private readonly IHosPathResolver _hosPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        /// <summary>
        /// Injected delegate that builds the game, so the factory decides only whether to build and
        /// with which parts.
        /// </summary>
        private readonly Func<HosMinigameModel, IHosMiniGameView, IMiniGameTimer, ControllerBase, 
            HosMiniGame> _createMinigameFunc;

        public HosMinigameFactory(IHosInfoProvider hosInfoProvider, IHosPathResolver hosPathResolver,
            ICreateResourceCommand createResourceCommand, Func<HosMinigameModel, IHosMiniGameView, 
                IMiniGameTimer, ControllerBase, HosMiniGame> createMinigameFunc)
        {
            _hosInfoProvider = hosInfoProvider;
            _hosPathResolver = hosPathResolver;
            _createResourceCommand = createResourceCommand;
            _createMinigameFunc = createMinigameFunc;
        }
    
        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller,
            CancellationToken token)
        {
            // Both flags must be true, so a provided but inactive mini game loads no view at all.
            if (!_hosInfoProvider.IsMinigameProvided || !_hosInfoProvider.IsActive)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var viewResult = await CreateViewAsync(token);
            if (viewResult.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var view = viewResult.Result;
            // The token can be cancelled while the load completes. The view exists by now but no
            // game owns it yet, so it is disposed here.
            if (token.IsCancellationRequested)
            {
                view.Dispose();
                return new OperationResult<IBingoMiniGame>();
            }

            // The timer is built around the same view instance that is passed on, so the timer and
            // the game share one view.
            IMiniGameTimer miniGameTimer = new MiniGameTimerWithView(view);

            // The model is read from the info provider at this call, not when the factory was
            // constructed.
            return new OperationResult<IBingoMiniGame>(_createMinigameFunc(_hosInfoProvider.MinigameModel, view, 
                miniGameTimer, controller));
        }

        private async Task<OperationResult<IHosMiniGameView>> CreateViewAsync(CancellationToken token)
        {
            var viewPath = _hosPathResolver.GetMiniGamePath();
            try
            {
                return await _createResourceCommand.ExecuteAsync<IHosMiniGameView>(viewPath,
                    DownloadSettings.Default, token);
            }
            catch (ContentException)
            {
                Log.Info($"View {viewPath} could not be loaded");
                return new OperationResult<IHosMiniGameView>();
            }
        }
    }
}
