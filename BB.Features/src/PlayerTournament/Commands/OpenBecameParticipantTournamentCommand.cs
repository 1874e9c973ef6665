/*
 * Shows the "became participant" tournament popup. Under a spinner overlay, it first downloads the
 * theme's resources, then builds the popup view on a background thread, and finally shows it
 * through the popup command and returns the popup's result. If the download fails, if building is
 * not completed, or if the request is cancelled, it returns an empty operation result.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Common.ResourceLoader;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Views;
using BB.UI.ShowingBehavior;
using Core;
using Core.Utils;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Commands
{
    class OpenBecameParticipantTournamentCommand : IOpenBecameParticipantTournamentCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly ITournamentResourceLoader _tournamentResourceLoader;
        private readonly ITournamentViewFactory _tournamentViewFactory;
        private readonly IShowPopupCommand _showPopupCommand;

        public OpenBecameParticipantTournamentCommand(IOverlayFactory overlayFactory, ITournamentResourceLoader tournamentResourceLoader, ITournamentViewFactory tournamentViewFactory, IShowPopupCommand showPopupCommand)
        {
            _overlayFactory = overlayFactory;
            _tournamentResourceLoader = tournamentResourceLoader;
            _tournamentViewFactory = tournamentViewFactory;
            _showPopupCommand = showPopupCommand;
        }

        public async Task<IOperationResult<BecameParticipantPopupResult>> ExecuteAsync(PlayerTournamentOptionsModel tournamentOptions, IViewContext viewContext, CancellationToken cancellationToken = default)
        {
            // The overlay is disposed only when this block exits, so the spinner stays up through
            // the download, the view creation and the whole time the popup is shown.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // Only the theme id is passed here, and the other download arguments keep their
                // defaults.
                if (await _tournamentResourceLoader.DownloadAllResourcesAsync(tournamentOptions.ThemeId, viewContext: viewContext, cancellationToken: cancellationToken))
                {
                    var operationResult = await CreatePopupAsync(tournamentOptions, cancellationToken);
                    if (operationResult.IsCompleted)
                    {
                        // The popup view is disposed as soon as showing finishes, whether it
                        // returns normally or throws.
                        using (var popup = operationResult.Result)
                            return await _showPopupCommand.ShowPopupAsync(popup, viewContext, cancellationToken);
                    }
                }

                // This default-constructed result is what callers get after a failed download or a
                // view that could not be created.
                return new OperationResult<BecameParticipantPopupResult>();
            }
        }

        /// <summary>
        /// The view factory call runs on a background thread through
        /// AsyncOps.TryOnBackgroundThread, and the cancellation token is passed to that call.
        /// </summary>
        private async Task<OperationResult<IBecameParticipantTournamentPopup>> CreatePopupAsync(PlayerTournamentOptionsModel tournamentOptions, CancellationToken cancellationToken)
        {
            var operationResult = await AsyncOps.TryOnBackgroundThread(
                () => _tournamentViewFactory.CreateView<IBecameParticipantTournamentPopup>(tournamentOptions.ThemeId, tournamentOptions.InflowType, tournamentOptions.StyleConfigs),
                cancellationToken);

            // Creation can finish just as cancellation is requested. In that case the built view
            // is disposed here and an empty result is returned, so no caller ends up holding a
            // live view.
            if (operationResult.IsCompleted && cancellationToken.IsCancellationRequested)
            {
                operationResult.Result.Dispose();
                return new OperationResult<IBecameParticipantTournamentPopup>();
            }
            else
            {
                return operationResult;
            }
        }
    }
}
