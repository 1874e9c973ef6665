/*
 * Internal command contract: handles a read-only list of reward models under a parent controller
 * and view context, completing asynchronously.
 */
using BB.Controllers;
using BB.Features.Models.Rewards;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.PantryPass;

internal interface IHandlePantryPassBenefitRewardsCommand
{
    Task ExecuteAsync(ControllerBase parentController, IViewContext viewContext, IReadOnlyList<RewardModel> rewards);
}
