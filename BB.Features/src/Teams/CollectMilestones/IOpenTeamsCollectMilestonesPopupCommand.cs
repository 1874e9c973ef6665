/*
 * Opens the milestone collection popup in one of two ways: from an optional cycle id alone, or
 * from a given milestone list that may be flagged as the previous cycle. Both overloads return an
 * operation result of Unit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using Core;
using Monosyne;

namespace BB.Features.Teams.CollectMilestones
{
    public interface IOpenTeamsCollectMilestonesPopupCommand
    {
        Task<OperationResult<Unit>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, long? cycleId = null);

        Task<OperationResult<Unit>> ExecuteAsync(IReadOnlyList<TeamGameCycleMilestoneModel> models, ControllerBase controller, IViewContext viewContext, bool isPreviousCycle = false, long? cycleId = null);
    }
}
