/*
 * Downloads every bundle the quests screen requires, all at once, and reports whether the whole
 * set is ready. Each bundle reports its own failure. The overall result is false when any download
 * failed or the token was cancelled.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.QuestsV2.QuestsScreen.Common;

namespace BB.Features.QuestsV2.QuestsScreen.Commands
{
    internal class QuestsScreenPreloadResourcesCommand : IQuestsScreenPreloadResourcesCommand
    {
        /// <summary>
        /// Reported for a failed required download; the message refers readers to error 15001 for
        /// the underlying cause.
        /// </summary>
        private const int DidNotLoadRequiredResourceErrorId = 16620;
        private const int BundleNotFoundErrorId = 15001;

        private readonly IQuestsBundleIdProvider _bundleProvider;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IErrorHandler _errorHandler;

        public QuestsScreenPreloadResourcesCommand(IQuestsBundleIdProvider bundleProvider,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand, IErrorHandler errorHandler)
        {
            _bundleProvider = bundleProvider;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _errorHandler = errorHandler;
        }

        public async Task<bool> ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // All downloads start at once and WhenAll waits for each. An empty id list gives an
            // empty array, so the result is true unless cancelled.
            var results = await Task.WhenAll(_bundleProvider.GetRequiredResourcesBundleIds().Select(b => DownloadBundleAsync(b, viewContext, token)));
            // Checking the token again turns a cancellation into false, even if some downloads
            // reported success.
            return !token.IsCancellationRequested && results.All(r => r);
        }

        private async Task<bool> DownloadBundleAsync(string bundleId, IViewContext viewContext, CancellationToken token)
        {
            var downloadResult = await _downloadRemoteResourceCommand.DownloadAsync(bundleId, DownloadSettings.Default, viewContext, token);

            // Failures caused by cancellation are not reported; each genuine failure is reported
            // once, with its own bundle id.
            if (!downloadResult && !token.IsCancellationRequested)
            {
                _errorHandler.Handle(new ReportableError(DidNotLoadRequiredResourceErrorId,
                    $"Can't load required bundle: {bundleId}, For details, see the error: {BundleNotFoundErrorId}."));
            }

            return downloadResult;
        }
    }
}
