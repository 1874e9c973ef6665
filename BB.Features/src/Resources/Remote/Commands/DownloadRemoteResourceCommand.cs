/*
 * Runs remote resource downloads through the downloader and records the latest result's error in
 * Error. One overload only reports success. The other also awaits an error popup from the error
 * handler when the download failed with an error. BeginDownload starts a download without waiting
 * and does not touch Error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote.Commands
{
    internal class DownloadRemoteResourceCommand : IDownloadRemoteResourceCommand
    {
        private readonly IRemoteResourceDownloader _resourceDownloader;
        private readonly IRemoteResourceDownloadErrorHandler _downloadErrorHandler;

        public DownloadRemoteResourceCommand(IRemoteResourceDownloader resourceDownloader, IRemoteResourceDownloadErrorHandler downloadErrorHandler)
        {
            _resourceDownloader = resourceDownloader;
            _downloadErrorHandler = downloadErrorHandler;
        }

        /// <summary>
        /// Overwritten by each awaited download, so it reflects only the result of the most recent
        /// call.
        /// </summary>
        public Exception Error { get; private set; }
        
        public async Task<bool> DownloadAsync(string bundleId, DownloadSettings settings, CancellationToken token)
        {
            var result = await _resourceDownloader.DownloadAsync(bundleId, settings, token);
            Error = result.Error;
            return result.IsSuccess;
        }
        
        public async Task<bool> DownloadAsync(string bundleId, DownloadSettings settings, IViewContext viewContext, CancellationToken token)
        {
            var result = await _resourceDownloader.DownloadAsync(bundleId, settings, token);
            var downloadSucceeded = result.IsSuccess;
            Error = result.Error;

            // A failed result that carries no error shows no popup, and the method returns false
            // in either case.
            if (!downloadSucceeded && Error != null)
            {
                await _downloadErrorHandler.ShowErrorPopupAsync(Error, viewContext, token);
            }
            
            return downloadSucceeded;
        }

        public void BeginDownload(string bundleId, DownloadSettings settings)
        {
            _resourceDownloader.BeginDownload(bundleId, settings);
        }
    }
}
