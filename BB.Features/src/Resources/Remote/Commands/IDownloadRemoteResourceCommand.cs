/*
 * Downloads a bundle by id, either awaited for a bool result, with or without a view context, or
 * through BeginDownload, which returns nothing to await; Error exposes an exception.
 */
using BB.Controllers;
using BB.Features.Resources.Remote.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote.Commands
{
    public interface IDownloadRemoteResourceCommand
    {
        Exception Error { get; }
   
        Task<bool> DownloadAsync(string bundleId, DownloadSettings settings, CancellationToken token);
        Task<bool> DownloadAsync(string bundleId, DownloadSettings settings, IViewContext viewContext, CancellationToken token);

        void BeginDownload(string bundleId, DownloadSettings settings);
    }
}
