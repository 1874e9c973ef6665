/*
 * Public command contract that processes a read-only list of reward models under a parent
 * controller and view context.
 */
using BB.Controllers;
using BB.Features.Chef.External.RoomModule.RoundSummary;
using BB.Features.Models.Rewards;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.PantryPass;

public interface IHandlePantryPassRewardsCommand
{
    /// <summary>
    /// Callers that leave out useCustomHandling get false.
    /// </summary>
    Task ExecuteAsync(ControllerBase parentController, IViewContext viewContext, IReadOnlyList<RewardModel> rewards, bool useCustomHandling = false);
}
