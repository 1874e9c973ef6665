/*
 * Reads the objective ids waiting to be collected from the map milestones data facade and
 * dispatches them to the given controller in a ShowMapMilestonesCompletedObjectivesEvent.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Events;

namespace BB.Features.MapMilestones {
    public class DispatchMapMilestoneCompletedObjectiveCommand : IDispatchMapMilestoneCompletedObjectiveCommand {
        private readonly IMapMilestonesDataFacade _mapMilestonesDataFacade;

        public DispatchMapMilestoneCompletedObjectiveCommand(IMapMilestonesDataFacade mapMilestonesDataFacade) {
            _mapMilestonesDataFacade = mapMilestonesDataFacade;
        }

        public Task ExecuteAsync(ControllerBase controller) {
            // ToArray materializes the ids once, so the event gets a fixed array even if the
            // facade returns a deferred sequence.
            var objectiveIds = _mapMilestonesDataFacade.GetObjectiveIdsToCollect().ToArray();
            return controller.DispatchAsyncEventAsync(new ShowMapMilestonesCompletedObjectivesEvent(objectiveIds));
        }
    }
}
