/*
 * Runs a checkpoint preload under a retry policy chosen by PreloadMode. The preload can optionally
 * run behind a spinner overlay, shown while the view context is locked. Each pass checks
 * cancellation before and after the download. On failure it then gives up, asks the user through
 * the oops popup, or loops straight into another attempt. The result is true only after a
 * successful download. It is false on cancellation, on a cancelled popup, or after a single failed
 * try in TryOnce mode.
 */
namespace BB.Features.Resources.Loader
{
  using System.Threading;
  using System.Threading.Tasks;
  using BB.Commands;
  using BB.Controllers;
  using BB.Features.Views.Generic;
  using BB.UI.ShowingBehavior;
  using BB.Utils;
  using Monosyne;
  using PackageAttributes;

  public class PreloadResourcesCommand : IPreloadResourcesCommand
  {
    private readonly IPreloadResources _preloadResources;
    private readonly IShowPopupCommand _showPopupCommand;
    private readonly IOverlayFactory _overlayFactory;

    public PreloadResourcesCommand(
      IPreloadResources preloadResources,
      IShowPopupCommand showPopupCommand,
      IOverlayFactory overlayFactory)
    {
      _preloadResources = preloadResources;
      _showPopupCommand = showPopupCommand;
      _overlayFactory = overlayFactory;
    }

    public async Task<bool> ExecuteAsync(
      Checkpoints checkpoint,
      IViewContext viewContext,
      CancellationToken cancellationToken,
      PreloadMode mode,
      bool withOverlay = false)
    {
      bool preloadResult;

      do
      {
        if (cancellationToken.IsCancellationRequested)
        {
          return false;
        }

        if (withOverlay)
        {
          preloadResult = await WrapWithOverlayAsync(
            () => _preloadResources.PreloadResourcesForCheckpointAsync(checkpoint, cancellationToken),
            viewContext);
        }
        else
        {
          preloadResult = await _preloadResources.PreloadResourcesForCheckpointAsync(checkpoint, cancellationToken);
        }

        // Checked again after the await, so a cancellation during the download returns false even
        // when the download reported success.
        if (cancellationToken.IsCancellationRequested)
        {
          return false;
        }

        if (!preloadResult)
        {
          if (mode == PreloadMode.TryOnce)
          {
            return false;
          }

          // Only AskForRetryMandatory passes true for hideCloseButton. AskForRetry passes false.
          if (mode.In(PreloadMode.AskForRetry, PreloadMode.AskForRetryMandatory))
          {
            var oopsPopupResult = await _showPopupCommand
              .CreateAndShowPopupAsync<IOopsPopup, Unit>(
                viewContext,
                cancellationToken,
                popup => popup.AsAProblemWithDownloadingResources(mode == PreloadMode.AskForRetryMandatory));

            if (oopsPopupResult.IsCancelled)
            {
              return false;
            }
          }
          else if (mode == PreloadMode.TryUntilSuccess && cancellationToken.IsCancellationRequested)
          {
            return false;
          }
        }
      }
      while (!preloadResult);

      return true;
    }

    /// <summary>
    /// Locks the view context first and then shows the overlay on the locked context. Both are
    /// disposed in reverse order when the preload finishes or throws.
    /// </summary>
    private async Task<T> WrapWithOverlayAsync<T>(System.Func<Task<T>> preloadFunc, IViewContext viewContext)
    {
      using (var lockedContext = await viewContext.LockAsync())
      using (_overlayFactory.Show(lockedContext, OverlaySettings.SpinnerWithFadeOverlay))
      {
        return await preloadFunc();
      }
    }
  }
}
