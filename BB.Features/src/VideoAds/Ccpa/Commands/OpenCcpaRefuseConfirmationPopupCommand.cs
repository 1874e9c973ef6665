/*
 * Loads the refuse-confirmation bundle into the caller's view context, then awaits a
 * refuse-confirmation controller in a child view context. Once that await finishes, it raises the
 * UI refresh event with the stored acceptance flag. If the preload fails or the token is
 * cancelled, no controller is created, but the same refresh event is still raised.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.VideoAds.Ccpa.Common;
using BB.Features.VideoAds.Ccpa.Controllers;
using Monosyne;

namespace BB.Features.VideoAds.Ccpa.Commands
{
    /// <summary>
    /// Same flow as the acceptance command, for the refuse-confirmation popup.
    /// </summary>
    internal class OpenCcpaRefuseConfirmationPopupCommand : IOpenCcpaRefuseConfirmationPopupCommand
    {
        private readonly ICcpaResourcesPreloader _ccpaResourcesPreloader;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly CcpaEventAggregator _ccpaEventAggregator;
        /// <summary>
        /// Read only when the event is raised, so the event carries the value as it stands at that
        /// moment.
        /// </summary>
        private readonly ICcpaSettings _ccpaSettings;

        public OpenCcpaRefuseConfirmationPopupCommand(
            ICcpaResourcesPreloader ccpaResourcesPreloader,
            ICreateControllerCommand createControllerCommand,
            CcpaEventAggregator ccpaEventAggregator,
            ICcpaSettings ccpaSettings)
        {
            _ccpaResourcesPreloader = ccpaResourcesPreloader;
            _createControllerCommand = createControllerCommand;
            _ccpaEventAggregator = ccpaEventAggregator;
            _ccpaSettings = ccpaSettings;
        }

        public async Task ExecuteAsync(ControllerBase controller, CancellationToken token)
        {
            // The preload runs against the parent view context, not the child created below.
            var preloadResult = await _ccpaResourcesPreloader.PreloadRefuseConfirmationBundleAsync(
                controller.ViewContext,
                token);

            // Skips the popup on cancellation or failed preload while still refreshing the UI to
            // the stored value.
            if (token.IsCancellationRequested || !preloadResult)
            {
                _ccpaEventAggregator.ActualizeUiCcpaAcceptanceValueRequested.Raise(_ccpaSettings.PrivacyPolicyAccepted);
                return;
            }

            // The using block disposes the child context when the await below ends, whether it
            // completes or throws; a throw also skips the final refresh.
            using (IViewContext childViewContext = controller.ViewContext.CreateChild())
            {
                // The Unit result is discarded; awaiting it delays the refresh below until this
                // task completes.
                await _createControllerCommand.CreateAndAddControllerAsync<
                    CcpaRefuseConfirmationController,
                    Unit>(
                    controller,
                    viewContext: childViewContext,
                    cancellationToken: token);
            }

            // Shows "not accepted" only if the refusal was confirmed and saved.
            _ccpaEventAggregator.ActualizeUiCcpaAcceptanceValueRequested.Raise(_ccpaSettings.PrivacyPolicyAccepted);
        }
    }
}
