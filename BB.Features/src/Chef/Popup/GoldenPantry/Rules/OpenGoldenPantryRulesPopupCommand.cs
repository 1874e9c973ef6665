/*
 * Loads and shows the golden pantry rules popup. Under a spinner overlay, it resolves the
 * session's rules resource path and creates the popup with high download priority. It then shows
 * the popup without tap-outside dismissal. It returns quietly if the load was cancelled or the
 * token was cancelled after loading. The loaded popup is disposed when the method ends, after
 * showing completes.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Features.Chef.Popup.GoldenPantry.Rules
{
    internal class OpenGoldenPantryRulesPopupCommand : IOpenGoldenPantryRulesPopupCommand
    {
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;

        public OpenGoldenPantryRulesPopupCommand(ChefSession chefSession,
            IChefResourcesPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand, IShowPopupCommand showPopupCommand,
            IOverlayFactory overlayFactory)
        {
            _chefSession = chefSession;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            OperationResult<IGoldenPantryRulesPopup> operationResult;

            // The spinner covers only the resource load and is removed before the popup appears.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                var resourcePath = _pathResolver.GetGoldenPantryRulesPopupPath(_chefSession.Id);
                operationResult = await _createResourceCommand.ExecuteAsync<IGoldenPantryRulesPopup>(resourcePath,
                    DownloadSettings.WithHighPriority, cancellationToken);
            }

            // Returns before Result is read, because a cancelled load yields no popup to dispose.
            if (operationResult.IsCancelled)
            {
                return;
            }

            // Declared before the token check, so a popup that loaded just as the token was
            // cancelled is still disposed on that early return.
            using var popup = operationResult.Result;

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Awaited, so the using declaration disposes the popup only after it has been shown
            // and dismissed.
            await _showPopupCommand.ShowPopupAsync(popup, viewContext, cancellationToken, ShowingBehaviors.DefaultNoTapOutside);
        }
    }
}
