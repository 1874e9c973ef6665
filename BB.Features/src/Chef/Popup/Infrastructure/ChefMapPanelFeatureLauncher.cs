/*
 * Lets the map panel launch the chef popup. CheckConditions accepts an OpenChefEvent unless the
 * chef settings say to open the chef instead of the map. LaunchAsync then runs the open command
 * with the event's link action and FeaturedDock as the source.
 */
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Events;
using BB.Features.Infra;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal class ChefMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly IOpenChefCommand _openChefCommand;
        private readonly ChefSettings _chefSettings;

        public ChefMapPanelFeatureLauncher(IOpenChefCommand openChefCommand, ChefSettings chefSettings)
        {
            _openChefCommand = openChefCommand;
            _chefSettings = chefSettings;
        }

        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        {
            options = MapPanelFeatureLaunchOptions.Default;

            // Options are always Default and are assigned first, so the out value is set even when
            // the check fails.
            return e is OpenChefEvent &&
                   !_chefSettings.OpenInsteadOfMap;
        }

        public Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
        {
            // The cast throws InvalidCastException for any event other than OpenChefEvent, the
            // only type CheckConditions accepts.
            return _openChefCommand.ExecuteAsync(context.Parent, ((OpenChefEvent)e).LinkAction, ChefOpenSource.FeaturedDock, context.ViewContext);
        }
    }
}
