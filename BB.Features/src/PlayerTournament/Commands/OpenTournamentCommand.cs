/*
 * Opens a player tournament by id. It first refreshes the tournament data from the server under a
 * spinner. The refresh status then decides the outcome: a log warning, a featured-system trigger
 * for maintenance, expiry or non-eligibility, or, on Ok, the full open sequence. That sequence
 * downloads the theme and badge resources, waits for the BlockFeaturedSystem modal state, creates
 * the TournamentController and adds it to the calling controller. A cancelled step stops the
 * sequence without any message.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameStates;
using BB.Features.PlayerTournament.Analytics;
using BB.Features.PlayerTournament.Common.ResourceLoader;
using BB.Features.PlayerTournament.Controllers;
using Core;
using System;
using System.Threading.Tasks;
using XLog;

namespace BB.Features.PlayerTournament.Commands
{
    class OpenTournamentCommand : IOpenTournamentCommand
    {
        /// <summary>
        /// This is a static logger shared by every instance. In the code shown, it is used only for
        /// the unsuitable-data warning.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger("OpenTournamentCommand");

        private readonly IOverlayFactory _overlayFactory;
        private readonly ITournamentResourceLoader _tournamentResourceLoader;
        private readonly ITournamentFacade _tournamentFacade;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IGameStateManager _gameStateManager;

        public OpenTournamentCommand(IOverlayFactory overlayFactory,
            ITournamentResourceLoader tournamentResourceLoader,
            ITournamentFacade tournamentFacade,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            ICreateControllerCommand createControllerCommand,
            IGameStateManager gameStateManager)
        {
            _overlayFactory = overlayFactory;
            _tournamentResourceLoader = tournamentResourceLoader;
            _tournamentFacade = tournamentFacade;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _createControllerCommand = createControllerCommand;
            _gameStateManager = gameStateManager;
        }

        public async Task ExecuteAsync(ControllerBase controller, string tournamentId, int? cityId, OpenPlayerTournamentSource source, IViewContext viewContext = null)
        {
            // Callers can omit viewContext. The overlays and the new controller then use the
            // calling controller's view context.
            viewContext = viewContext ?? controller.ViewContext;
            var operationResult = await RefreshTournamentDataAsync(controller, tournamentId, viewContext);
            // If the refresh is cancelled, the command returns without logging or triggering
            // anything.
            if (operationResult.IsCancelled)
                return;
            
            switch (operationResult.Result)
            {
                case TournamentRefreshStatus.DataUnsuitable:
                    Log.Warn("Data for tournament is not suitable. Popup was declined to open.");
                    break;

                case TournamentRefreshStatus.UnderMaintenance:
                    await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.PlayerTournamentMaintenance, controller);
                    break;

                case TournamentRefreshStatus.Expired:
                    await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.PlayerTournamentClosed, controller);
                    break;

                case TournamentRefreshStatus.NotEligible:
                    await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.PlayerTournamentNotEligible, controller);
                    break;

                case TournamentRefreshStatus.Ok:
                    await ExecuteTournamentControllerAsync(controller, cityId, source, viewContext);
                    break;

                default:
                    // A status value that this switch does not handle throws instead of being
                    // ignored silently.
                    throw new ArgumentOutOfRangeException(nameof(operationResult.Result), operationResult.Result, null);
            }
        }

        /// <summary>
        /// The steps run in a fixed order: resources first, then the modal state, then the
        /// controller. If the download fails, the command returns before any game state is taken.
        /// </summary>
        private async Task ExecuteTournamentControllerAsync(ControllerBase controller, int? cityId, OpenPlayerTournamentSource source, IViewContext viewContext)
        {
            if(!await DownloadAllResourcesAsync(controller, viewContext))
                return;

            // The modal state handle is held in the using block below. It is released only after
            // the tournament controller has been created and AddControllerWithResultAsync has
            // completed, so the featured system stays blocked for that whole time.
            var gameStateResult = await _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, controller.StopToken);
            if (gameStateResult.IsCancelled)
                return;

            using (gameStateResult.Result)
            {
                // The source and cityId given to the command are passed into the controller's
                // parameters. The controller's stop token cancels the creation.
                var createControllerResult = await _createControllerCommand.CreateControllerAsync<TournamentController, TournamentController.Parameters>(new TournamentController.Parameters(source, cityId), viewContext: viewContext, cancellationToken: controller.StopToken);
                if (createControllerResult.IsCompleted)
                    await controller.AddControllerWithResultAsync(createControllerResult.Result);
            }
        }

        /// <summary>
        /// The overlay covers only the server refresh and is removed before the status is acted on.
        /// Featured triggers therefore run without the spinner.
        /// </summary>
        private async Task<OperationResult<TournamentRefreshStatus>> RefreshTournamentDataAsync(ControllerBase controller, string tournamentId, IViewContext viewContext)
        {
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
                return await _tournamentFacade.RefreshDataFromServerAsync(tournamentId, viewContext, controller.StopToken);
        }

        /// <summary>
        /// ThemeId and BadgeId are read from the facade. In this command, that happens only after a
        /// refresh has returned Ok.
        /// </summary>
        private async Task<bool> DownloadAllResourcesAsync(ControllerBase controller, IViewContext viewContext)
        {
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
                return await _tournamentResourceLoader.DownloadAllResourcesAsync(_tournamentFacade.ThemeId, _tournamentFacade.BadgeId, viewContext, controller.StopToken);
        }
    }
}
