/*
 * Opens the CCPA privacy-policy acceptance popup. It first preloads the popup's resource bundle.
 * If that succeeds and the token is not cancelled, it creates the acceptance controller in a child
 * view context and waits for it. Whether the popup is shown or skipped, the event aggregator is
 * then asked to refresh the UI with the accepted value currently held in settings.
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
    internal class OpenCcpaPrivacyPolicyAcceptancePopupCommand : IOpenCcpaPrivacyPolicyAcceptancePopupCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly CcpaEventAggregator _ccpaEventAggregator;
        private readonly ICcpaResourcesPreloader _ccpaResourcesPreloader;
        private readonly ICcpaSettings _ccpaSettings;

        public OpenCcpaPrivacyPolicyAcceptancePopupCommand(
            ICreateControllerCommand createControllerCommand,
            ICcpaResourcesPreloader ccpaResourcesPreloader,
            CcpaEventAggregator ccpaEventAggregator,
            ICcpaSettings ccpaSettings)
        {
            _createControllerCommand = createControllerCommand;
            _ccpaResourcesPreloader = ccpaResourcesPreloader;
            _ccpaEventAggregator = ccpaEventAggregator;
            _ccpaSettings = ccpaSettings;
        }

        public async Task ExecuteAsync(ControllerBase controller, CancellationToken token)
        {
            var preloadResult = await _ccpaResourcesPreloader.PreloadPrivacyPolicyAcceptanceBundleAsync(
                controller.ViewContext,
                token);

            // A failed preload or a cancelled token skips the popup but still raises the refresh,
            // so listeners receive the stored accepted value even though no popup appeared.
            if (token.IsCancellationRequested || !preloadResult)
            {
                _ccpaEventAggregator.ActualizeUiCcpaAcceptanceValueRequested.Raise(_ccpaSettings.PrivacyPolicyAccepted);
                return;
            }

            // The child context is disposed as soon as the awaited controller call returns, before
            // the refresh is raised below.
            using (IViewContext childViewContext = controller.ViewContext.CreateChild())
            {
                await _createControllerCommand.CreateAndAddControllerAsync<
                    CcpaPrivacyPolicyAcceptanceController,
                    Unit>(
                    controller,
                    viewContext: childViewContext,
                    cancellationToken: token);
            }

            _ccpaEventAggregator.ActualizeUiCcpaAcceptanceValueRequested.Raise(_ccpaSettings.PrivacyPolicyAccepted);
        }
    }
}
