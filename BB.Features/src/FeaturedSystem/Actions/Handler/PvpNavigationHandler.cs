/*
 * Opens a PvP screen from a link action whose destination parses as an integer id. The parsed id
 * is wrapped in PvpData and passed to the open command with a deep-link source and the caller's
 * cancellation token.
 */
using System.Threading;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.Pvp.Commands;
using BB.Features.Pvp.Common;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    internal class PvpNavigationHandler : IPvpNavigationHandler
    {
        private readonly IOpenPvpCommand _openPvpCommand;

        public PvpNavigationHandler(IOpenPvpCommand openPvpCommand)
        {
            _openPvpCommand = openPvpCommand;
        }

        public LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action,
            IViewContext viewContext, CancellationToken token)
        {
            // For example, destination "7" opens PvP id 7. An empty or non-numeric destination
            // returns NotHandledResult, and no command is queued.
            if (int.TryParse(action.Destination, out var pvpId))
            {
                var pvpData = new PvpData(pvpId);
                return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                    () => _openPvpCommand.ExecuteAsync(controller, pvpData, PvpOpenSource.DeepLink, viewContext, token));
            }

            return LinkActionHandlingResult.NotHandledResult;
        }
    }
}
