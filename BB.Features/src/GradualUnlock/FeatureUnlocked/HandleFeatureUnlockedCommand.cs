/*
 * Shows the feature-unlocked popup for one model and, if the user picks the open-feature result,
 * flags the model and opens the feature. Opening is passed to the first registered opener whose
 * CanOpen accepts the feature. Cancellation of either the popup result or the token ends the flow
 * without touching the model.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.GradualUnlock.FeatureUnlocked.FeatureOpeners;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeatureUnlocked
{
    internal class HandleFeatureUnlockedCommand : IHandleFeatureUnlockedCommand
    {
        private readonly IShowFeatureUnlockedPopupCommand _showFeatureUnlockedPopupCommand;
        private readonly IGradualUnlockFeatureOpener[] _featureOpeners;

        public HandleFeatureUnlockedCommand(
            IShowFeatureUnlockedPopupCommand showFeatureUnlockedPopupCommand,
            IGradualUnlockFeatureOpener[] featureOpeners)
        {
            _showFeatureUnlockedPopupCommand = showFeatureUnlockedPopupCommand;
            _featureOpeners       = featureOpeners;
        }

        public async Task ExecuteAsync(GradualUnlockModel model, ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            var      feature = model.Feature;
            var      result  = await _showFeatureUnlockedPopupCommand.ExecuteAsync(feature, viewContext, token);

            // A cancelled popup or a cancelled token stops here. WasOpenedFromUnlockedPopup keeps
            // its old value and no opener runs.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                return;
            }

            if (result.Result == FeatureUnlockedPopupResult.OpenFeature)
            {
                // The flag is set before opening, so it is already true while the opener runs.
                // GradualUnlockFacade.HasAnyOpenedFromUnlockedPopup reads it together with the
                // Unlocking state.
                model.WasOpenedFromUnlockedPopup = true;
                await OpenFeatureAsync(feature, controller, viewContext, token);
            }
        }

        private Task OpenFeatureAsync(GradualUnlockFeature feature, ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // Openers are checked in array order and only the first match is used. When none
            // matches, the method returns a completed task and does nothing.
            var featureOpener = _featureOpeners.FirstOrDefault(h => h.CanOpen(feature));
            return featureOpener != null ? featureOpener.OpenAsync(controller, viewContext, token) : Task.CompletedTask;
        }
    }
}
