/*
 * Map-panel launcher for meta challenges. CheckConditions accepts only OpenMetaChallengeEvent
 * instances that are not expired, and LaunchAsync opens that challenge through the injected
 * command, tagged as coming from the featured dock.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.Infra;
using BB.Features.MetaChallenge.Common;
using BB.Features.MetaChallenge.Common.Analytics;
using Monosyne.Scene.V3;

namespace BB.Features.MetaChallenge
{
    internal class MetaChallengeMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly IOpenMetaChallengeCommand _openMetaChallengeCommand;

        public MetaChallengeMapPanelFeatureLauncher(IOpenMetaChallengeCommand openMetaChallengeCommand)
        {
            _openMetaChallengeCommand = openMetaChallengeCommand;
        }

        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        {
            // The out value must be set on every path, so default options are assigned even when
            // the event is rejected.
            options = MapPanelFeatureLaunchOptions.Default;
            
            return e is OpenMetaChallengeEvent openMetaChallengeEvent
                   && !openMetaChallengeEvent.IsExpired;
        }

        public Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
        {
            // Direct cast: callers must launch only events that passed CheckConditions, because
            // any other event type throws InvalidCastException.
            var openMetaChallengeEvent = (OpenMetaChallengeEvent)e;
            return _openMetaChallengeCommand.ExecuteAsync(
                context.Parent, 
                openMetaChallengeEvent.MetaChallengeId,
                openMetaChallengeEvent.Type,
                OpenMetaChallengeSource.FeaturedDock,
                context.ViewContext);
        }
    }
}
