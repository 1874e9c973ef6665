/*
 * Lets the map panel open a milestone in response to an OpenMapMilestoneEvent. CheckConditions
 * accepts only that event type, with default launch options. LaunchAsync then passes the event's
 * milestone id and the context's parent controller to the open-milestone command.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Infra;
using BB.Features.MapMilestones.Commands;
using BB.Features.Events;

namespace BB.Features.MapMilestones
{
    internal class MapMilestonesMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly IOpenMapMilestoneCommand _openMapMilestoneCommand;

        public MapMilestonesMapPanelFeatureLauncher(IOpenMapMilestoneCommand openMapMilestoneCommand)
        {
            _openMapMilestoneCommand = openMapMilestoneCommand;
        }
        
        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        {
            options = MapPanelFeatureLaunchOptions.Default;
            return e is OpenMapMilestoneEvent;
        }
        
        public Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
        {
            // The cast relies on CheckConditions having accepted the event; any other event type
            // would throw InvalidCastException here.
            var openMapMilestoneEvent = (OpenMapMilestoneEvent) e;
            return _openMapMilestoneCommand.ExecuteAsync(context.Parent, openMapMilestoneEvent.MilestoneId);
        }
    }
}
