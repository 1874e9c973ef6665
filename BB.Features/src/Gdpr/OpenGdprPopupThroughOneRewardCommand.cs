/*
 * Shows the GDPR consent popup through the one-reward service. It first waits for that service to
 * initialize and returns without showing anything if cancellation was requested in the meantime.
 * Then it keeps a spinner overlay with "Loading..." text up for as long as the popup call runs.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.OneReward;
using XLog;

namespace BB.Features.Gdpr
{
    public class OpenGdprPopupThroughOneRewardCommand : IOpenGdprConsentCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("OpenGdprPopupThroughOneRewardCommand");
        private readonly IOverlayFactory _overlayFactory;
        private readonly IOneRewardService _oneRewardService;

        public OpenGdprPopupThroughOneRewardCommand(IOverlayFactory overlayFactory, IOneRewardService oneRewardService)
        {
            _overlayFactory = overlayFactory;
            _oneRewardService = oneRewardService;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            Log.Info("Wait for one reward is initialized...");
            await _oneRewardService.InitializeAsync(cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // The overlay handle is disposed when this block exits, whether the popup call
            // completes or throws, so the spinner is removed in both cases.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlayWithText("Loading...")))
            {
                Log.Info("Open GDPR popup...");
                await _oneRewardService.ShowPopupAsync(cancellationToken, "GDPR");

                Log.Info("Close GDPR popup...");
            }
        }
    }
}
