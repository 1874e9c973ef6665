/*
 * Shows the milestone rewards popup for a completed milestone within a view context. It has the
 * same signature as the event-complete popup command.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Pvp.Core.Communication.Models;

namespace BB.Features.Pvp.Lobby
{
    internal interface IPvpShowMilestoneRewardsPopupCommand
    {
        Task ExecuteAsync(PvpCompletedMilestoneModel completedMilestone, IViewContext viewContext, CancellationToken token);
    }
}
