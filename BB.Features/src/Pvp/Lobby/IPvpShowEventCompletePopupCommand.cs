/*
 * Shows the event-complete popup for a completed milestone within a view context, and can be
 * cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Pvp.Core.Communication.Models;

namespace BB.Features.Pvp.Lobby
{
    internal interface IPvpShowEventCompletePopupCommand
    {
        Task ExecuteAsync(PvpCompletedMilestoneModel completedMilestone, IViewContext viewContext, CancellationToken token);
    }
}
