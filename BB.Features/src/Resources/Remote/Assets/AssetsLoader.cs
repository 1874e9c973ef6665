/*
 * Downloads a set of bundles one after another and reports their combined progress. The bundle ids
 * come from the constructor or, when none were given, from GetBundlesToDownload on first use. A
 * load subscribes to the progress reporter, seeds a zero entry for each bundle not yet downloaded,
 * downloads in order and then unsubscribes. AreAssetsLoaded checks the same ids against the
 * resource manager without downloading anything.
 */
namespace BB.Features.Resources.Remote.Assets
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using BB.Controllers;
  using Commands;
  using Models;
  using RemoteResources;

  public abstract class AssetsLoader : IAssetsLoader
  {
    private readonly ProgressReporter<string> _progressReporter;
    private readonly Dictionary<string, float> _bundlesProgresses;
    /// <summary>
    /// Null until the constructor sets it or GetBundlesToDownload fills it lazily. Once set, it is
    /// never replaced.
    /// </summary>
    private string[] _bundlesIds;
    /// <summary>
    /// Starts with an empty handler, so it can be raised without a null check.
    /// </summary>
    public event Action<float> ProgressChanged = _ => { };

    protected readonly IDownloadRemoteResourceCommand DownloadRemoteResourceCommand;
    protected readonly IRemoteResourceManager RemoteResourceManager;

    protected AssetsLoader(string[] bundlesIds,
      ProgressReporter<string> progressReporter,
      IRemoteResourceManager remoteResourceManager,
      IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
      : this(progressReporter, remoteResourceManager, downloadRemoteResourceCommand)
    {
      _bundlesIds = bundlesIds;
    }

    protected AssetsLoader(
      ProgressReporter<string> progressReporter,
      IRemoteResourceManager remoteResourceManager,
      IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
    {
      _progressReporter = progressReporter;
      RemoteResourceManager = remoteResourceManager;
      DownloadRemoteResourceCommand = downloadRemoteResourceCommand;
      _bundlesProgresses = new Dictionary<string, float>();
    }

    public Task<bool> LoadAssetsAsync(DownloadSettings downloadSettings, CancellationToken token)
    {
      return LoadAssetsInternalAsync(bundleId => DownloadRemoteResourceCommand.DownloadAsync(bundleId, downloadSettings, token));
    }

    public Task<bool> LoadAssetsAsync(DownloadSettings downloadSettings, IViewContext viewContext, CancellationToken token)
    {
      return LoadAssetsInternalAsync(bundleId => DownloadRemoteResourceCommand.DownloadAsync(bundleId, downloadSettings, viewContext, token));
    }

    private async Task<bool> LoadAssetsInternalAsync(Func<string, Task<bool>> downloadFunc)
    {
      // Subclasses that passed no ids supply them here. The base returns an empty array, so the
      // load then succeeds at once.
      if (_bundlesIds == null)
      {
        _bundlesIds = GetBundlesToDownload();
      }

      _progressReporter.ProgressChanged += OnProgressChanged;

      InitBundlesProgress();

      var result = await DownloadBundlesAsync(downloadFunc);

      _progressReporter.ProgressChanged -= OnProgressChanged;

      return result;
    }

    private void InitBundlesProgress()
    {
      foreach (var bundleId in _bundlesIds)
      {
        // Bundles that are already downloaded get no entry, so they take no part in the progress
        // average.
        if (!RemoteResourceManager.IsDownloaded(bundleId))
        {
          _bundlesProgresses[bundleId] = 0f;
        }
      }
    }

    private async Task<bool> DownloadBundlesAsync(Func<string, Task<bool>> downloadFunc)
    {
      var result = true;

      foreach (var bundleId in _bundlesIds)
      {
        // Downloads run one at a time and stop at the first failure, so later bundles are not
        // attempted.
        result &= await downloadFunc.Invoke(bundleId);

        if (!result)
        {
          break;
        }
      }

      return result;
    }

    public bool AreAssetsLoaded()
    {
      if (_bundlesIds == null)
      {
        _bundlesIds = GetBundlesToDownload();
      }

      foreach (var bundleId in _bundlesIds)
      {
        if (!RemoteResourceManager.IsDownloaded(bundleId))
        {
          return false;
        }
      }

      return true;
    }

    private void OnProgressChanged(string bundleId, float progress)
    {
      // Progress reports for ids without a seeded entry are ignored.
      if (_bundlesProgresses.ContainsKey(bundleId))
      {
        _bundlesProgresses[bundleId] = progress;

        // Averages over the tracked bundles. For example, two bundles at 1.0 and 0.5 report 0.75.
        ProgressChanged(_bundlesProgresses.Values.Sum() / _bundlesProgresses.Count);
      }
    }

    protected virtual string[] GetBundlesToDownload()
    {
      return new string[0];
    }
  }
}
