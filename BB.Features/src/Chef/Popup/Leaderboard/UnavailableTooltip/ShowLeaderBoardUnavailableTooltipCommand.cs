/*
 * Shows the chef leaderboard unavailable tooltip and completes once it is hidden or the token is
 * cancelled. GetTooltipAsync creates the tooltip resource from the session's path with high
 * download priority, under an invisible overlay. ExecuteAsync returns early on a cancelled result.
 * Otherwise it disposes the tooltip when it is done with it, skips showing it if the token was
 * cancelled during the load, and else shows it on the context's view and waits for its Hidden
 * event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UI.Controls;
using Core;
using Core.Utils;

namespace BB.Features.Chef.Popup.Leaderboard.UnavailableTooltip
{
    internal class ShowLeaderBoardUnavailableTooltipCommand : IShowLeaderBoardUnavailableTooltipCommand
    {
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IOverlayFactory _overlayFactory;

        public ShowLeaderBoardUnavailableTooltipCommand(
            ChefSession chefSession,
            IChefResourcesPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand,
            IOverlayFactory overlayFactory)
        {
            _chefSession = chefSession;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _overlayFactory = overlayFactory;
        }

        public async Task ExecuteAsync(
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            var result = await GetTooltipAsync(viewContext, cancellationToken);

            if (result.IsCancelled)
                return;

            var tooltip = result.Result;

            using (tooltip)
            {
                // Checked again because the token can be cancelled after creation finishes;
                // returning here still disposes the tooltip through the using.
                if (cancellationToken.IsCancellationRequested)
                    return;

                tooltip.Show(viewContext.View);
                await TaskUtils.FromEventSafe(
                    a => tooltip.Hidden += a,
                    a => tooltip.Hidden -= a,
                    cancellationToken);
            }
        }

        private async Task<OperationResult<ILeaderBoardUnavailableTooltip>> GetTooltipAsync(
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            // The overlay covers the view only while the resource loads and is removed before the
            // tooltip is shown.
            using (_overlayFactory.Show(viewContext, OverlaySettings.InvisibleOverlay))
            {
                return await _createResourceCommand.ExecuteAsync<ILeaderBoardUnavailableTooltip>(
                    _pathResolver.GetTiersPopupLeaderBoardUnavailableTooltipPath(_chefSession.Id),
                    DownloadSettings.WithHighPriority,
                    cancellationToken);
            }
        }
    }
}
