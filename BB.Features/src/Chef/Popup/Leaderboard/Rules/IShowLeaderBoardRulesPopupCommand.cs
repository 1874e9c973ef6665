/*
 * Shows the leaderboard rules popup in a view context, yielding a bool; it can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Leaderboard.Rules
{
    internal interface IShowLeaderBoardRulesPopupCommand
    {
        Task<bool> ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
