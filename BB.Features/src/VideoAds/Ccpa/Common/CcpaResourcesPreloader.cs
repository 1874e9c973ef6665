/*
 * Downloads the remote resource bundle for one of the two CCPA popups while a spinner overlay
 * covers the given view context, and reports whether the download succeeded. Both methods take the
 * same steps with different paths: resolve the path, turn it into content node keys, download, and
 * on failure show an error popup in a child context before returning false. The overlay stays up
 * until the error popup has been handled, because both sit inside the overlay's using block. The
 * open-popup command reads the returned bool to decide whether to create the popup controller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.VideoAds.Ccpa.Common
{
    internal class CcpaResourcesPreloader : ICcpaResourcesPreloader
    {
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICcpaPathResolver _ccpaPathResolver;
        private readonly IErrorHandler _errorHandler;

        public CcpaResourcesPreloader(
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IOverlayFactory overlayFactory,
            ICcpaPathResolver ccpaPathResolver,
            IErrorHandler errorHandler)
        {
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _overlayFactory = overlayFactory;
            _ccpaPathResolver = ccpaPathResolver;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Returns true only when the download reports success; any failure returns false after the
        /// error popup call completes. The token goes to both the download and the error handler,
        /// so how cancellation ends the wait depends on them.
        /// </summary>
        public async Task<bool> PreloadPrivacyPolicyAcceptanceBundleAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var resourceNodeKeys = ResourceMetadataUtils.GetContentNodeKey(
                    _ccpaPathResolver.GetCcpaPrivacyPolicyAcceptancePopupPath());

                if (await _downloadRemoteResourceCommand.DownloadAsync(
                        resourceNodeKeys,
                        DownloadSettings.Default,
                        token))
                {
                    return true;
                }

                // The error popup gets its own child context, so it is shown and released apart
                // from the overlay's context. The child is disposed as soon as the handler
                // returns.
                using (IViewContext errorViewContext = viewContext.CreateChild())
                {
                    await _errorHandler.HandleWithErrorPopupAsync(
                        new ReportableError(100850, "Can't load CCPA resources. For details, see the error: 15001."),
                        errorViewContext,
                        token,
                        "There was a problem loading the resources. Please make sure that you are connected to the internet and try again...");
                    return false;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the acceptance bundle, using the refuse-confirmation path and
        /// the same error code and messages.
        /// </summary>
        public async Task<bool> PreloadRefuseConfirmationBundleAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var resourceNodeKeys = ResourceMetadataUtils.GetContentNodeKey(
                    _ccpaPathResolver.GetCcpaRefuseConfirmationPopupPath());

                if (await _downloadRemoteResourceCommand.DownloadAsync(
                        resourceNodeKeys,
                        DownloadSettings.Default,
                        token))
                {
                    return true;
                }

                using (IViewContext errorViewContext = viewContext.CreateChild())
                {
                    await _errorHandler.HandleWithErrorPopupAsync(
                        new ReportableError(100850, "Can't load CCPA resources. For details, see the error: 15001."),
                        errorViewContext,
                        token,
                        "There was a problem loading the resources. Please make sure that you are connected to the internet and try again...");
                    return false;
                }
            }
        }
    }
}
