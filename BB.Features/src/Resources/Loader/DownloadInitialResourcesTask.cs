/*
 * Preloads resources for the general checkpoint by passing Checkpoints.General to the shared
 * download task.
 */
namespace BB.Features.Resources.Loader
{
  using System;
  using BB.Commands;
  using PackageAttributes;

  internal class DownloadInitialResourcesTask : DownloadResourcesTask, IDownloadInitialResourcesTask
  {
    public DownloadInitialResourcesTask(Func<IPreloadResources> preloadResources, IShowPopupCommand showPopupCommand)
      : base(preloadResources, showPopupCommand, Checkpoints.General)
    {
    }
  }
}
