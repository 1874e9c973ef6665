/*
 * Runs the objective-completed flow on the map panel for
 * ShowMapMilestonesCompletedObjectivesEvent. CheckConditions accepts the event only on the bingo
 * map or islands scene and only when it reports completed objectives; otherwise it marks the event
 * handled so it goes no further. LaunchAsync walks the completed objective ids in order and shows
 * each completion. When a completion display finishes, it opens the milestone owning that
 * objective, and the parent controller's stop token ends the walk.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.Infra;
using BB.Features.MapMilestones.Commands;
using BB.Features.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Utils;

namespace BB.Features.MapMilestones
{
    internal class MapMilestonesObjectivesMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly IOpenMapMilestoneCommand _openMapMilestoneCommand;
        private readonly IShowMapMilestoneObjectiveCompletedCommand _showMapMilestoneObjectiveCompletedCommand;
        private readonly IMapMilestonesDataFacade _mapMilestonesDataFacade;
        private readonly ISceneHolder _sceneHolder;

        public MapMilestonesObjectivesMapPanelFeatureLauncher(IOpenMapMilestoneCommand openMapMilestoneCommand,
            IShowMapMilestoneObjectiveCompletedCommand showMapMilestoneObjectiveCompletedCommand,
            IMapMilestonesDataFacade mapMilestonesDataFacade,
            ISceneHolder sceneHolder)
        {
            _openMapMilestoneCommand = openMapMilestoneCommand;
            _showMapMilestoneObjectiveCompletedCommand = showMapMilestoneObjectiveCompletedCommand;
            _mapMilestonesDataFacade = mapMilestonesDataFacade;
            _sceneHolder = sceneHolder;
        }

        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        {
            // Options are filled before the type check, so every caller receives these flags even
            // when false is returned.
            options = new MapPanelFeatureLaunchOptions
            {
                ForceClosePostcard = true,
                HandleAsyncEvent = true
            };

            if (e is ShowMapMilestonesCompletedObjectivesEvent evt)
            {
                if (_sceneHolder.Scene.In(SceneType.BingoMap, SceneType.Islands) && evt.HasCompletedObjectives)
                {
                    return true;
                }

                // ignore the event & prevent its propagation
                options.ForceEventHandled = true;
            }
            
            return false;
        }
        
        public async Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
        {
            // The parent controller's stop token governs the whole sequence, so stopping the
            // controller ends pending displays.
            ControllerBase controller = context.Parent;
            var token = controller.StopToken;
            
            var evt = (ShowMapMilestonesCompletedObjectivesEvent) e;

            foreach (var objectiveId in evt.CompletedObjectiveIds)
            {
                var result = await _showMapMilestoneObjectiveCompletedCommand.ExecuteAsync(objectiveId, context.ViewContext, token);
                
                // The milestone opens only after a finished completion display.
                // GetMilestoneIdByObjectiveId throws if no milestone holds the objective.
                if (result.IsCompleted && !token.IsCancellationRequested)
                {
                    var milestoneId = _mapMilestonesDataFacade.GetMilestoneIdByObjectiveId(objectiveId);
                    await _openMapMilestoneCommand.ExecuteAsync(controller, milestoneId);

                    // Checked again after opening, so no further objectives are shown once the
                    // controller has stopped. An objective whose display did not complete is
                    // skipped and the loop goes on.
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }
                }
            }
        }
    }
}
