/*
 * Shows the objective-completed popup. It finds the milestone facade that owns the objective and
 * creates the popup without an overlay. It then marks the milestone's objectives as viewed, fills
 * in the title and objective type, and shows the popup with the invisible showing behaviour. The
 * result is Completed only when the show completes and returns true. A missing facade, a failed
 * creation or any other show outcome gives Cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.MapMilestones.Popups;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Features.MapMilestones.Commands {
    internal class ShowMapMilestoneObjectiveCompletedCommand : IShowMapMilestoneObjectiveCompletedCommand {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IMapMilestonesDataFacade _mapMilestonesDataFacade;
        private readonly IMarkObjectivesAsViewedCommand _markObjectivesAsViewedCommand;
        
        public ShowMapMilestoneObjectiveCompletedCommand(IShowPopupCommand showPopupCommand, IMapMilestonesDataFacade mapMilestonesDataFacade,
            IMarkObjectivesAsViewedCommand markObjectivesAsViewedCommand) {
            _showPopupCommand = showPopupCommand;
            _mapMilestonesDataFacade = mapMilestonesDataFacade;
            _markObjectivesAsViewedCommand = markObjectivesAsViewedCommand;
        }
        
        public async Task<IOperationResult> ExecuteAsync(int objectiveId, IViewContext viewContext, CancellationToken token) {
            // An objective not found in any milestone ends the command before any popup is
            // created.
            if (!_mapMilestonesDataFacade.TryGetMilestoneFacadeByObjectiveId(objectiveId, out IMapMilestoneFacade facade)) {
                return OperationResult.Cancelled;
            }            
            
            var popupResult = await _showPopupCommand.CreatePopupAsync<IMapMilestoneObjectiveCompletedPopup, bool>(viewContext, token,
                OverlaySettings.NoOverlay);
            
            if (popupResult.IsCompleted) {
                // The popup is disposed when this block exits on any path.
                using var popup = popupResult.Result;
                
                // Marking happens before the popup is shown, so objectives count as viewed even if
                // the show is later cancelled.
                _markObjectivesAsViewedCommand.Execute(facade.MilestoneId, token);
                
                popup.Title = facade.MilestoneName;
                popup.ObjectiveType = facade.MilestoneData.ObjectiveType;
                
                var showPopupResult = await _showPopupCommand.ShowPopupAsync(popup, viewContext, token, 
                    showingBehavior: ShowingBehaviors.Invisible);
                
                if (showPopupResult.IsCompleted && showPopupResult.Result) {
                    return OperationResult.Completed;
                }
            }
            
            return OperationResult.Cancelled;
        }
    }
}
