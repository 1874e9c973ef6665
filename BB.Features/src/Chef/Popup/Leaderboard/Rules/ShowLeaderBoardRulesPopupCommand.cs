/*
 * Loads the leaderboard rules popup resource for the current chef session and shows it. It returns
 * whether the popup was completed. A spinner overlay covers the view only while the resource is
 * being created and is gone before the popup appears.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Features.Chef.Popup.Leaderboard.Rules
{
    internal class ShowLeaderBoardRulesPopupCommand : IShowLeaderBoardRulesPopupCommand
    {
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;

        public ShowLeaderBoardRulesPopupCommand(ChefSession chefSession, IChefResourcesPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand, IShowPopupCommand showPopupCommand,
            IOverlayFactory overlayFactory)
        {
            _chefSession = chefSession;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
        }

        public async Task<bool> ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            OperationResult<ILeaderBoardRulesPopup> createResourceResult;
            // The overlay is removed when the using block ends, including when resource creation
            // throws.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                createResourceResult = await _createResourceCommand
                    .ExecuteAsync<ILeaderBoardRulesPopup>(
                        _pathResolver.GetLeaderBoardRulesPopupPath(_chefSession.Id),
                        DownloadSettings.WithHighPriority,
                        cancellationToken
                    );
            }

            // A cancelled load returns false and shows nothing.
            if (createResourceResult.IsCancelled) return false;
            // The popup is disposed whenever this block is left, whether after the show finishes
            // or on the early cancellation return.
            using (var popup = createResourceResult.Result)
            {
                // This second check catches cancellation requested after the load returned a
                // result that was not marked cancelled.
                if (cancellationToken.IsCancellationRequested) return false;
                var popupWasCompleted =
                    await _showPopupCommand.ShowPopupAsync(popup, viewContext, cancellationToken,
                        ShowingBehaviors.DefaultNoTapOutside);

                // The result is true only if the show reports the popup as completed.
                return popupWasCompleted.IsCompleted;
            }
        }
    }
}
