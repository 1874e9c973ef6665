/*
 * Lets the map panel open the piggy feature. CheckConditions accepts only an OpenPiggyEvent and
 * always hands back the default launch options. LaunchAsync then forwards the launch context's
 * parent and view context to the open-piggy command.
 */
using BB.Controllers;
using BB.Features.Infra;
using BB.Features.Piggy.Common;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Events;
using System.Threading.Tasks;

namespace BB.Features.Piggy
{
    class PiggyMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly IOpenPiggyCommand _openPiggyCommand;

        public PiggyMapPanelFeatureLauncher(IOpenPiggyCommand openPiggyCommand)
        {
            _openPiggyCommand = openPiggyCommand;
        }

        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        {
            options = MapPanelFeatureLaunchOptions.Default;
            return e is OpenPiggyEvent;
        }

        public Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
        {
            // The source is fixed to Lobby for every launch made through the map panel.
            return _openPiggyCommand.ExecuteAsync(context.Parent, PiggySource.Lobby, context.ViewContext);
        }
    }
}
