/*
 * Builds the gems-cards mini game, but only while the feature is active. It asks the server to
 * select a mini game for the current city and loads the optional mini game view at the same time,
 * with a spinner overlay shown until both finish. If either step is cancelled, or the server
 * reports an error, it returns an empty result and disposes any view it loaded. On success it
 * stores the response in the info provider and passes the provider's model and the view to the
 * injected creation delegate.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.GemsCards.Common;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Dtos;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Services;
using BB.Bingo.RoomModules.GemsCards.Common.Models;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame
{
    internal class GemsCardsMiniGameFactory : IGemsCardsMiniGameFactory
    {
        private readonly IGemsCardsInfoProvider _gemsCardsInfoProvider;
        private readonly ICreateOptionalResourceCommand _createOptionalResourceCommand;
        private readonly IGemsCardsPathResolver _gemsCardsPathResolver;
        /// <summary>
        /// The delegate builds the concrete mini game, so this factory only gathers its controller,
        /// model and view.
        /// </summary>
        private readonly Func<ControllerBase, GemsCardsMiniGameModel, IGemsCardsMiniGameView, GemsCardsMiniGame> _createMiniGameFunc;
        private readonly IGemsCardsCommunicationService _gemsCardsService;
        private readonly IBingoSession _bingoSession;
        private readonly IOverlayFactory _overlayFactory;
     
        public GemsCardsMiniGameFactory(
            IGemsCardsInfoProvider gemsCardsInfoProvider,
            ICreateOptionalResourceCommand createOptionalResourceCommand,
            IGemsCardsPathResolver gemsCardsPathResolver,
            Func<ControllerBase, GemsCardsMiniGameModel, IGemsCardsMiniGameView, GemsCardsMiniGame> createMiniGameFunc,
            IGemsCardsCommunicationService gemsCardsService,
            IBingoSession bingoSession,
            IOverlayFactory overlayFactory)
        {
            _gemsCardsInfoProvider = gemsCardsInfoProvider;
            _createOptionalResourceCommand = createOptionalResourceCommand;
            _gemsCardsPathResolver = gemsCardsPathResolver;
            _createMiniGameFunc = createMiniGameFunc;
            _gemsCardsService = gemsCardsService;
            _bingoSession = bingoSession;
            _overlayFactory = overlayFactory;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase baseController, IViewContext viewContext, CancellationToken cancellationToken)
        {
            // When the feature is inactive, an empty result comes back without any server request
            // or download.
            if (!_gemsCardsInfoProvider.IsActive)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            // Both tasks start before any await, so the server request and the view download run
            // at the same time.
            var selectMiniGameTask = _gemsCardsService.SelectMinigameAsync(_bingoSession.City.Id, viewContext, cancellationToken);
            var viewOperationResultTask = _createOptionalResourceCommand.ExecuteAsync<IGemsCardsMiniGameView>(
                _gemsCardsPathResolver.ResolveMiniGamePath(),
                DownloadSettings.Default,
                cancellationToken);

            // Disposing the overlay handle hides the spinner after both tasks finish, and also
            // when awaiting throws.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                await Task.WhenAll(selectMiniGameTask, viewOperationResultTask);
            }
            
            // The view is checked first because, without a loaded view, nothing needs disposing.
            if (viewOperationResultTask.Result.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var view = viewOperationResultTask.Result.Result;

            // The view loaded but will not be used here, so it is disposed before returning.
            if (selectMiniGameTask.Result.IsCancelled)
            {
                view.Dispose();
                return new OperationResult<IBingoMiniGame>();
            }

            var response = selectMiniGameTask.Result.Result;
            if (response.result == SelectMinigameResultType.Error)
            {
                view.Dispose();
                return new OperationResult<IBingoMiniGame>();
            }
            
            // This runs before creation so the provider holds this response when its MiniGameModel
            // is read on the next line.
            _gemsCardsInfoProvider.CollectMinigameResponse(response);

            return new OperationResult<IBingoMiniGame>(_createMiniGameFunc(baseController, _gemsCardsInfoProvider.MiniGameModel, view));
        }
    }
}
