/*
 * Loads assets under the given download settings, with or without a view context, reports float
 * progress through ProgressChanged, and lets callers ask whether the assets are already loaded.
 */
using BB.Controllers;
using BB.Features.Resources.Remote.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote.Assets
{
    public interface IAssetsLoader
    {
        event Action<float> ProgressChanged;

        Task<bool> LoadAssetsAsync(DownloadSettings downloadSettings, CancellationToken token);
        Task<bool> LoadAssetsAsync(DownloadSettings downloadSettings, IViewContext viewContext, CancellationToken token);

        bool AreAssetsLoaded();
    }
}
