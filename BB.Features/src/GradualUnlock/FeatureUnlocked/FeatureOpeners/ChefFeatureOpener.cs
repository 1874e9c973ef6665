/*
 * Opens the Chef feature for the gradual-unlock flow. CanOpen claims only
 * GradualUnlockFeature.Chef, and OpenAsync runs the open-available-chef command with a deeplink
 * source. When that command's result comes back cancelled, it shows the coming-soon popup for Chef
 * instead.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup;
using BB.Features.GradualUnlock.ComingSoon;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeatureUnlocked.FeatureOpeners
{
    internal class ChefFeatureOpener : IGradualUnlockFeatureOpener
    {
        private readonly IOpenAvailableChefCommand _openAvailableChefCommand;
        private readonly IShowComingSoonPopupCommand _showComingSoonPopupCommand;

        public ChefFeatureOpener(IOpenAvailableChefCommand openAvailableChefCommand, IShowComingSoonPopupCommand showComingSoonPopupCommand)
        {
            _openAvailableChefCommand = openAvailableChefCommand;
            _showComingSoonPopupCommand = showComingSoonPopupCommand;
        }

        public bool CanOpen(GradualUnlockFeature feature)
        {
            return feature == GradualUnlockFeature.Chef;
        }

        public async Task OpenAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            var resultOperation = await _openAvailableChefCommand.ExecuteAsync(controller, viewContext, ChefOpenSource.Deeplink, token);
            // Stops here if the caller cancelled while the chef command ran, so no popup follows a
            // cancelled token.
            if (token.IsCancellationRequested)
            {
                return;
            }

            // A cancelled command result, with the token still live, leads to the coming-soon
            // popup; a completed result ends the method silently.
            if (resultOperation.IsCancelled)
            {
                await _showComingSoonPopupCommand.ExecuteAsync(GradualUnlockFeature.Chef, viewContext, token);       
            }
        }
    }
}
