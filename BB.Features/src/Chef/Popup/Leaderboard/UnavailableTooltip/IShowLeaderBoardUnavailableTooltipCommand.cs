/*
 * Shows the leaderboard unavailable tooltip in a view context; the token can cancel it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Leaderboard.UnavailableTooltip
{
    internal interface IShowLeaderBoardUnavailableTooltipCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
