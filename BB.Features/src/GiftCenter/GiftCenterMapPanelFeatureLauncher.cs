/*
 * Lets the map panel open the gift center. CheckConditions accepts only OpenGiftCenterEvent, with
 * default launch options. LaunchAsync then runs the open command with the event's parameters and
 * marks the event complete once that command has finished.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.Infra;

namespace BB.Features.GiftCenter
{
    public class GiftCenterMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly IOpenGiftCenterCommand _openGiftCenterCommand;

        public GiftCenterMapPanelFeatureLauncher(IOpenGiftCenterCommand openGiftCenterCommand)
        {
            _openGiftCenterCommand = openGiftCenterCommand;
        }

        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        {
            options = MapPanelFeatureLaunchOptions.Default;
            return e is OpenGiftCenterEvent;
        }

        public async Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
        {
            // The cast relies on CheckConditions having accepted the event first; any other event
            // type throws InvalidCastException here.
            var openEvent = (OpenGiftCenterEvent) e;
            await _openGiftCenterCommand.ExecuteAsync(context.Parent, openEvent.GiftCenterOpeningParameters, context.ViewContext);
            openEvent.Complete();
        }
    }
}
