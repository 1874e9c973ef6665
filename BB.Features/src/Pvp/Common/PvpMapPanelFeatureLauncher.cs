/*
 * Lets the map panel start PvP: CheckConditions accepts only OpenPvpEvent with default launch
 * options, and LaunchAsync runs OpenPvpCommand from the featured dock under the parent
 * controller's stop token.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Infra;
using BB.Features.Pvp.Commands;

namespace BB.Features.Pvp.Common
{
    internal class PvpMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly IOpenPvpCommand _openPvpCommand;

        public PvpMapPanelFeatureLauncher(IOpenPvpCommand openPvpCommand)
        {
            _openPvpCommand = openPvpCommand;
        }

        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        {
            options = MapPanelFeatureLaunchOptions.Default;

            return e is OpenPvpEvent;
        }

        public Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
        {
            // The direct cast relies on CheckConditions having accepted the event; any other event
            // type throws InvalidCastException.
            var openPvpEvent = (OpenPvpEvent)e;

            return _openPvpCommand.ExecuteAsync(context.Parent, new PvpData(openPvpEvent.PvpId), PvpOpenSource.FeaturedDock, context.ViewContext, context.Parent.StopToken);
        }
    }
}
