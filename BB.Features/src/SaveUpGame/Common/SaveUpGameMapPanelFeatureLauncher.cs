/*
 * Opens the save-up game from the featured dock panel, but only for an OpenSaveUpGameEvent that
 * has not expired.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Infra;
using BB.Features.SaveUpGame.Commands;

namespace BB.Features.SaveUpGame.Common
{
    internal class SaveUpGameMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;

        public SaveUpGameMapPanelFeatureLauncher(IOpenSaveUpGameCommand openSaveUpGameCommand)
        {
            _openSaveUpGameCommand = openSaveUpGameCommand;
        }

        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        {
            // The options are the default whether or not the event is accepted.
            options = MapPanelFeatureLaunchOptions.Default;

            return e is OpenSaveUpGameEvent saveUpEvent && !saveUpEvent.IsExpired;
        }

        public Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
        {
            // The cast relies on CheckConditions having accepted this event; any other event type
            // throws InvalidCastException here.
            var saveUpEvent = (OpenSaveUpGameEvent) e;

            // Only the game id is passed, together with the parent controller's stop token.
            return _openSaveUpGameCommand.ExecuteAsync(
                context.Parent, 
                saveUpEvent.Type, 
                new SaveUpData(saveUpEvent.SaveUpGameId), 
                SaveUpGameSource.FeaturedDock, 
                context.ViewContext, 
                context.Parent.StopToken);
        }
    }
}
