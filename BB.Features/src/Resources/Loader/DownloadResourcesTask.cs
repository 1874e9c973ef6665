/*
 * Starts a checkpoint preload early and lets a caller await it later, retrying through a popup
 * when it fails. Start launches the first download and keeps its task. WaitAsync awaits that task.
 * While the result is false, WaitAsync shows the oops popup with true passed for hiding the close
 * button, then starts a fresh download each time the popup is confirmed. Start must be called
 * before WaitAsync, because the stored task is null until then.
 */
namespace BB.Features.Resources.Loader
{
  using System;
  using System.Threading;
  using System.Threading.Tasks;
  using BB.Commands;
  using BB.Controllers;
  using BB.Features.Views.Generic;
  using Monosyne;
  using PackageAttributes;

  internal class DownloadResourcesTask
  {
    private readonly Func<IPreloadResources> _preloadResources;
    private readonly IShowPopupCommand _showPopupCommand;
    private readonly Checkpoints _checkpoints;

    /// <summary>
    /// The download launched by Start. WaitAsync awaits it once, and every retry after that uses a
    /// newly created task.
    /// </summary>
    private Task<bool> _taskStartedOnInitialize;

    public DownloadResourcesTask(
      Func<IPreloadResources> preloadResources,
      IShowPopupCommand showPopupCommand,
      Checkpoints checkpoints)
    {
      _preloadResources = preloadResources;
      _showPopupCommand = showPopupCommand;
      _checkpoints = checkpoints;
    }

    public void Start()
    {
      _taskStartedOnInitialize = GetNewDownloadTaskAsync();
    }

    public async Task WaitAsync(IViewContext viewContext, CancellationToken cancellationToken)
    {
      var preloadResult = await _taskStartedOnInitialize;

      while (!preloadResult)
      {
        if (cancellationToken.IsCancellationRequested)
        {
          return;
        }

        var oopsPopupResult = await _showPopupCommand
          .CreateAndShowPopupAsync<IOopsPopup, Unit>(
            viewContext,
            cancellationToken,
            popup => popup.AsAProblemWithDownloadingResources(true));

        if (oopsPopupResult.IsCancelled)
        {
          return;
        }

        // Retries pass the caller's cancellation token, while the download started by Start uses
        // the default token.
        preloadResult = await GetNewDownloadTaskAsync(cancellationToken);
      }
    }

    private Task<bool> GetNewDownloadTaskAsync(CancellationToken cancellationToken = default)
    {
      // The factory is invoked on every attempt, so each download asks it for the preloader at
      // that moment.
      return _preloadResources.Invoke().PreloadResourcesForCheckpointAsync(_checkpoints, cancellationToken);
    }
  }
}
