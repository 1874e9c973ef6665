/*
 * Downloads each Blitzy Fortune bundle named by the registered id providers, reports each failed
 * bundle to the error handler and answers whether all of them loaded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.BlitzyFortune.Common
{
    internal class BlitzyFortuneResourcesPreloader : IBlitzyFortuneResourcesPreloader
    {
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IEnumerable<IBlitzyFortuneBundleIdProvider> _bundlePathProviders;
        private readonly IErrorHandler _errorHandler;

        public BlitzyFortuneResourcesPreloader(IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IEnumerable<IBlitzyFortuneBundleIdProvider> bundlePathProviders,
            IErrorHandler errorHandler)
        {
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _bundlePathProviders = bundlePathProviders;
            _errorHandler = errorHandler;
        }

        public async Task<bool> PreloadAsync(IViewContext viewContext, CancellationToken token)
        {
            // All downloads start at once and are awaited together; the result is true only if
            // each one succeeded, and true when no providers are registered.
            var results = await Task.WhenAll(_bundlePathProviders.Select(p => DownloadBundleAsync(p.GetBundleId(), viewContext, token)));
            return results.All(res => res);
        }

        private async Task<bool> DownloadBundleAsync(string bundleId, IViewContext viewContext, CancellationToken token)
        {
            var isSuccess = await _downloadRemoteResourceCommand.DownloadAsync(bundleId, DownloadSettings.Default, viewContext, token);
            // Failures during cancellation are not reported, yet still count as failed downloads
            // in the combined result.
            if (!isSuccess && !token.IsCancellationRequested)
            {
                _errorHandler.Handle(new ReportableError(Errors.BlitzyFortuneLoadResourcesError, $"Can't load bundle: {bundleId}, For details, see the error: {15001}."));
            }
            return isSuccess;
        }
    }
}
