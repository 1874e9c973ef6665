/*
 * Opens special events for the gradual-unlock flow. CanOpen claims only
 * GradualUnlockFeature.SpecialEvents, and OpenAsync runs the open-available-special-event command.
 * If that command's result is cancelled, it shows the SpecialEvents coming-soon popup. Unlike the
 * chef opener, no open source is passed to the command.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.SpecialEvents.Common;
using BB.Features.GradualUnlock.ComingSoon;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeatureUnlocked.FeatureOpeners
{
    internal class SpecialEventsFeatureOpener : IGradualUnlockFeatureOpener
    {
        private readonly IOpenAvailableSpecialEventCommand _openAvailableSpecialEventCommand;
        private readonly IShowComingSoonPopupCommand _showComingSoonPopupCommand;

        public SpecialEventsFeatureOpener(IOpenAvailableSpecialEventCommand openAvailableSpecialEventCommand, IShowComingSoonPopupCommand showComingSoonPopupCommand)
        {
            _openAvailableSpecialEventCommand = openAvailableSpecialEventCommand;
            _showComingSoonPopupCommand = showComingSoonPopupCommand;
        }

        public bool CanOpen(GradualUnlockFeature feature)
        {
            return feature == GradualUnlockFeature.SpecialEvents;
        }

        public async Task OpenAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            var resultOperation = await _openAvailableSpecialEventCommand.ExecuteAsync(controller, viewContext, token);
            // Caller cancellation during the command ends the method before the popup is
            // considered.
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            // Only a cancelled command result, not a cancelled token, triggers the coming-soon
            // popup; a completed result ends the method with nothing more shown.
            if (resultOperation.IsCancelled)
            {
                await _showComingSoonPopupCommand.ExecuteAsync(GradualUnlockFeature.SpecialEvents, viewContext, token);       
            }
        }
    }
}
